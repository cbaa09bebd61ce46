using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.ComponentModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Object that contains information relating to Vision Lead Wraparound.
    /// </summary>
    [Serializable]
    public sealed class LeadWraparound : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region "Field Variables"

        // Private member variables for properties
        private System.Drawing.Color _fieldColor;

        // Private member variables for properties
        private int _fieldReflectivity = -1;
        // Private member variables for properties
        private double _fieldSizeTolX = 0.2;
        // Private member variables for properties
        private double _fieldSizeTolY = 0.05;
        // Private member variables for properties
        private double _fieldWidth = 0.3;
        // Private member variables for properties
        private double _fieldLength = 1.6;
        // Private member variables for properties
        private double _fieldNotchWidth = 0.0;
        // Private member variables for properties
        private bool _fieldFeatureIsBright = true;

        #endregion

        #region "Property Variables"


        #endregion

        /// <summary>
        /// You cannot use this constructor when connecting to more than one SPI adapter. 
        /// Please use LeadWraparound(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadWraparound(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadWraparound(System.Drawing.Color? objColor , int? nReflectivity , double? dSizeTolX , double? dSizeTolY , double? dWidth , double? dLength , double? dNotchWidth , bool? bFeatureIsBright)
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound(objColor,nReflectivity,dSizeTolX,dSizeTolY,dWidth,dLength,dNotchWidth,bFeatureIsBright)", new object[0]);}

            // Creation runs inside a TransactionScope for the session. Commit is reached only
            // after the loop ends, so an exception that escapes the loop skips the commit.
            // Disposing the scope then ends it uncommitted.
            using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Number of retry attempts for the constructor
                int nRetryAttempts = 0;

                // Retry loop. Only communication and socket failures are counted and retried by
                // HandleCommunicationError. Any other exception is logged and rethrown at once.
                // The loop ends either on success through break or when nRetryAttempts reaches the
                // session's MaxNumberOfRetryAttempts.
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // If the service was communicating before and something happened, 
                        // before retring call method which will verify is service is back up
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // When the session is known to be down and is not still starting up,
                            // the call is not attempted. ForceCheckAlive probes the service and
                            // advances nRetryAttempts through the ref parameter. The continue then
                            // re-tests both the counter and the alive flag.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            continue;
                        }

                        // A fresh contract object starts with its own defaults. Only the arguments
                        // that are not null replace them, so passing null for a parameter keeps
                        // whatever default the contract type holds.
                        Contracts.Data.Business.Objects.LeadWraparound oContractData = new Contracts.Data.Business.Objects.LeadWraparound();

                        // Check if we should override the default value for Color
                        if (objColor != null) {
                            // HasValue was just checked, so Value cannot throw here.
                            oContractData.Color = objColor.Value;
                        }
                        
                        // Check if we should override the default value for Reflectivity
                        if (nReflectivity != null) {
                            oContractData.Reflectivity = nReflectivity.Value;
                        }
                        
                        // Check if we should override the default value for SizeTolX
                        if (dSizeTolX != null) {
                            oContractData.SizeTolX = dSizeTolX.Value;
                        }
                        
                        // Check if we should override the default value for SizeTolY
                        if (dSizeTolY != null) {
                            oContractData.SizeTolY = dSizeTolY.Value;
                        }
                        
                        // Check if we should override the default value for Width
                        if (dWidth != null) {
                            oContractData.Width = dWidth.Value;
                        }
                        
                        // Check if we should override the default value for Length
                        if (dLength != null) {
                            oContractData.Length = dLength.Value;
                        }
                        
                        // Check if we should override the default value for NotchWidth
                        if (dNotchWidth != null) {
                            oContractData.NotchWidth = dNotchWidth.Value;
                        }
                        
                        // Check if we should override the default value for FeatureIsBright
                        if (bFeatureIsBright != null) {
                            oContractData.FeatureIsBright = bFeatureIsBright.Value;
                        }
                        
                        // store class data retrieved from service
                        LoadData(GetChannel().CreateWithInitialData(oContractData));

                        // Make sure the SPI proxy marks itself as connected
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);
                    }
                    catch (SocketException sException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("LeadWraparound(System.Drawing.Color? objColor,int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dWidth,double? dLength,double? dNotchWidth,bool? bFeatureIsBright): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                    }
                }

                // Commit comes after the retry loop.
                ts.Commit();
            }
        }

        /// <summary>
        /// This contructor works whether you are connecting to just one SPI adapter or multiple SPI adapters.
        /// Please pass in an existing ProxyArch.Session object if you want the component to be owned by an existing SPI service connection.
        /// </summary>
        /// <param name="session">Session object for the desired SPI service to connect to.</param>
        public LeadWraparound(System.Drawing.Color? objColor , int? nReflectivity , double? dSizeTolX , double? dSizeTolY , double? dWidth , double? dLength , double? dNotchWidth , bool? bFeatureIsBright, ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound(objColor,nReflectivity,dSizeTolX,dSizeTolY,dWidth,dLength,dNotchWidth,bFeatureIsBright)", new object[0]);}

            using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Number of retry attempts for the constructor
                int nRetryAttempts = 0;

                // Same retry rule as the session-less constructor. Here SessionInstance is the
                // session passed to base(session), so all calls go to that adapter's service.
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // If the service was communicating before and something happened, 
                        // before retring call method which will verify is service is back up
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // ForceCheckAlive advances the shared retry counter, so repeated
                            // failed probes end the loop just as failed calls do.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            continue;
                        }

                        // Only the non-null arguments override the contract defaults, as in the
                        // constructor above.
                        Contracts.Data.Business.Objects.LeadWraparound oContractData = new Contracts.Data.Business.Objects.LeadWraparound();

                        // Check if we should override the default value for Color
                        if (objColor != null) {
                            oContractData.Color = objColor.Value;
                        }
                        
                        // Check if we should override the default value for Reflectivity
                        if (nReflectivity != null) {
                            oContractData.Reflectivity = nReflectivity.Value;
                        }
                        
                        // Check if we should override the default value for SizeTolX
                        if (dSizeTolX != null) {
                            oContractData.SizeTolX = dSizeTolX.Value;
                        }
                        
                        // Check if we should override the default value for SizeTolY
                        if (dSizeTolY != null) {
                            oContractData.SizeTolY = dSizeTolY.Value;
                        }
                        
                        // Check if we should override the default value for Width
                        if (dWidth != null) {
                            oContractData.Width = dWidth.Value;
                        }
                        
                        // Check if we should override the default value for Length
                        if (dLength != null) {
                            oContractData.Length = dLength.Value;
                        }
                        
                        // Check if we should override the default value for NotchWidth
                        if (dNotchWidth != null) {
                            oContractData.NotchWidth = dNotchWidth.Value;
                        }
                        
                        // Check if we should override the default value for FeatureIsBright
                        if (bFeatureIsBright != null) {
                            oContractData.FeatureIsBright = bFeatureIsBright.Value;
                        }
                        
                        // store class data retrieved from service
                        LoadData(GetChannel().CreateWithInitialData(oContractData));

                        // Make sure the SPI proxy marks itself as connected
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException cException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);
                    }
                    catch (SocketException sException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("LeadWraparound(System.Drawing.Color? objColor,int? nReflectivity,double? dSizeTolX,double? dSizeTolY,double? dWidth,double? dLength,double? dNotchWidth,bool? bFeatureIsBright, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                    }
                }

                // Commit runs once the retry loop has finished.
                ts.Commit();
            }
        }

        // Represents the assign the angle of rotation (degrees).
        /// <summary>
        /// Gets the Assign the angle of rotation (degrees) value.
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(90.0)]
        public double AngleDegrees { get { return 90.0; } }

        // Represents the assign the angle of rotation (degrees).
        /// <summary>
        /// Gets the Assign the angle of rotation (degrees) value.
        /// </summary>
        [Documentation("Assign the angle of rotation (degrees)")]
        [DefaultValue(1.5707963267950001)]
        public double Angle { get { return 1.5707963267950001; } }
         
        #region IDeserializationCallback members

        /// <summary>
        /// Runs after binary deserialization. The object is bound to the session that is currently
        /// deserializing, since the serialized object holds no live session reference.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // NonServerObjectBase take care of the bases initialization
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // At this point it is too early to clean the non-guid objects that don't have a parent pointing to it.
            // We will do the clean up later, at the end of Session.Deserialize

            // If this is a resource object, make sure we add the "static" versions 
            // of this object back to the static cache
            if (_session != null && IsResourceObject)
            {
                // The static cache entry is rebuilt here because it is not part of the serialized
                // data. LoadData is not called during deserialization.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parent links are restored last, once the session and the cache are in place.
            SetParentsAfterDeserialization();  
        }

        #endregion IDeserializationCallback members

        /// <summary>
        /// You cannot use this default constructor when connecting to more than one SPI adapter. 
        /// Please use LeadWraparound(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LeadWraparound(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LeadWraparound()
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound()", new object[0]);}

            // Number of retry attempts for the constructor
            int nRetryAttempts = 0;

            // This constructor opens no TransactionScope. The Create call and the load run
            // directly under the retry loop.
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // If the service was communicating before and something happened, 
                    // before retring call method which will verify is service is back up
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        continue;
                    }

                    // store class data retrieved from service
                    LoadData(GetChannel().Create());

                    // Our service calls succeeded, let's make sure we make make it clear to the client
                    // that our SPI service connection is, in fact, alive!
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException cException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);
                }
                catch (SocketException sException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);
                }
                catch (Exception ex)
                {
                        Logger.DoLog("LeadWraparound(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                }
            }
        }

        /// <summary>
        /// This contructor works whether you are connecting to just one SPI adapter or multiple SPI adapters.
        /// Please pass in an existing ProxyArch.Session object if you want the component to be owned by an existing SPI service connection.
        /// </summary>
        /// <param name="session">Session object for the desired SPI service to connect to.</param>
        public LeadWraparound(ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound()", new object[0]);}

            // Number of retry attempts for the constructor
            int nRetryAttempts = 0;

            // Same flow as the parameterless constructor, bound to the given session.
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // If the service was communicating before and something happened, 
                    // before retring call method which will verify is service is back up
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        continue;
                    }

                    // store class data retrieved from service
                    LoadData(GetChannel().Create());

                    // Our service calls succeeded, let's make sure we make make it clear to the client
                    // that our SPI service connection is, in fact, alive!
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException cException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);
                }
                catch (SocketException sException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);
                }
                catch (Exception ex)
                {
                        Logger.DoLog("LeadWraparound(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                }
            }
        }

        /// <summary>
        /// Builds the object from data the service has already sent for a parent. No service call
        /// is made. The second argument to SetParent is true here and false in the other internal
        /// constructors.
        /// </summary>
        internal LeadWraparound(Contracts.Data.Business.Objects.LeadWraparound data, IObject parent, Session session) : base(session)
        {
            // The parent is set before LoadData, so any parent-based lookups during loading
            // already see it.
            SetParent(parent, true);

            LoadData(data);
            // Registration in the parent's sub-object cache comes last, after the OID is final.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// As above, with an association id. _aid is stored after LoadData and is later sent to the
        /// service by OnUpdatedAssociation.
        /// </summary>
        internal LeadWraparound(Contracts.Data.Business.Objects.LeadWraparound data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);

            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification. The fields keep their initializer defaults unless the
        /// notification carries an update, which is then applied packet by packet.
        /// </summary>
        internal LeadWraparound(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);

            // The object type is set directly because LoadData, which normally sets it, is not
            // called here.
            UpdateObjectType(ObjectType.LeadWraparound);

            if (notificationCreate.NotificationUpdate != null)
            {
                // Applying the update through ProcessUpdateNotification sends each value through
                // the same version check that later notifications use.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The object is marked loaded even with no update packets, so the initializer defaults
            // count as its loaded state.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Placeholder with only parent, association and session. The fields keep their initializer
        /// values, for example Width 0.3 and Length 1.6, and are treated as loaded.
        /// </summary>
        internal LeadWraparound(IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.LeadWraparound);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Dispatch from the base-class data type. Data of any other runtime type is ignored
        /// without an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.LeadWraparound oContractData = data as Contracts.Data.Business.Objects.LeadWraparound;
            if (oContractData != null)
            {
                LoadData(oContractData);
            }
        }

        internal void LoadData(Contracts.Data.Business.Objects.LeadWraparound data)
        {
            // Loading holds LockObject for the whole field replacement, so a concurrent load on
            // the same instance cannot interleave with it and leave fields from two snapshots.
            lock(LockObject)
            {
                // Resource objects are shared through the static cache. Once one is loaded, later
                // loads, including Reload, leave its fields unchanged.
                if (IsLoaded && IsResourceObject) return;

                Logger.DoLog("Loading LeadWraparound with OID: {0}", new object[] { data.OID });

                // IsLoaded stays false while the fields are being replaced and only turns true at
                // the end. If any step throws, the object is left marked as not loaded.
                IsLoaded = false;
                // Negative OIDs are ones the client hands out before the service has issued a real
                // id. If the session has already recorded a mapping for this temporary id, the
                // real id is written back into the data before SetOid, so the cache key and OID
                // match the service. With no mapping, the negative id is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // local class variable _fieldColor
                _fieldColor = data.Color;
                // local class variable _fieldReflectivity
                _fieldReflectivity = data.Reflectivity;
                // local class variable _fieldSizeTolX
                _fieldSizeTolX = data.SizeTolX;
                // local class variable _fieldSizeTolY
                _fieldSizeTolY = data.SizeTolY;
                // local class variable _fieldWidth
                _fieldWidth = data.Width;
                // local class variable _fieldLength
                _fieldLength = data.Length;
                // local class variable _fieldNotchWidth
                _fieldNotchWidth = data.NotchWidth;
                // local class variable _fieldFeatureIsBright
                _fieldFeatureIsBright = data.FeatureIsBright;

                // The object is registered under its final OID, so this must come after SetOid.
                // Otherwise the cache would hold the temporary negative id.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // data members on parent classes
                base.LoadData(data);

                if (IsResourceObject)
                {
                    // Resource objects are also added to the static non-server cache under the
                    // same OID. This is what the early return above relies on for later loads.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.LeadWraparound);

                // OnLoadDataComplete runs while the lock is still held and before IsLoaded is set.
                // A hook that reads IsLoaded at this point sees false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload LeadWraparound from the SPI service.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound.Reload()", new object[0]);}

            // Number of retry attempts for Reload method
            int nRetryAttempts = 0;

            // Reload fetches the current state by OID, parent and server object, then replaces the
            // fields under the same retry rule as the setters.
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // If the service was communicating before and something happened, 
                    // before retring call method which will verify is service is back up
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        continue;
                    }

                    // Get updated object from service
                    Contracts.Data.Business.Objects.LeadWraparound contractData = GetChannel().Reload(OID, ParentId, ServerObjectId);

                    // Store new Data on local class
                    LoadData(contractData);
                
                    // Our service calls succeeded, let's make sure we make make it clear to the client
                    // that our SPI service connection is, in fact, alive!
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException cException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                }
                catch (SocketException sException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                }
                catch (Exception ex)
                {
                        Logger.DoLog("LeadWraparound.Reload(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                }
            }
        }

        // Represents the color of the lead.
        /// <summary>
        /// Allows a user to both get and set the Color value. 
        /// </summary>
        [Documentation("Color of the lead.")]
        [DefaultValue(null)]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
            get
            {
                return _fieldColor;
            }
            set
            {
                // Setting the current value again makes no service call, writes no rollback entry
                // and opens no transaction.
                if (_fieldColor.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_Color(OID, ParentId, ServerObjectId, value);
                            // The old value is recorded with the rollback manager before it is
                            // overwritten, so undo can restore it.
                            RollbackManager.Set(_fieldColor, PropertyId.LeadWraparound_Color, this);
                            _fieldColor = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    // Commit comes after the loop.
                    ts.Commit();
                }
            }
        }

        // Represents the illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.
        /// <summary>
        /// Allows a user to both get and set the Reflectivity value. 
        /// </summary>
        [RangeValue(-1, 100)]
        [DefaultValue(-1)]
        [Documentation("Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public int Reflectivity
        {
            get
            {
                return _fieldReflectivity;
            }
            set
            {
                // Equals on the int value; an unchanged value returns before any service call.
                if (_fieldReflectivity.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_Reflectivity(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldReflectivity, PropertyId.LeadWraparound_Reflectivity, this);
                            _fieldReflectivity = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:int Reflectivity: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
        /// <summary>
        /// Allows a user to both get and set the SizeTolX value. 
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(0.2)]
        [Documentation("Permissible length tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double SizeTolX
        {
            get
            {
                return _fieldSizeTolX;
            }
            set
            {
                // double.Equals is exact. A value that differs only in its last bits still
                // triggers a service call. Equals also treats NaN as equal to NaN, so setting NaN
                // twice makes only one call.
                if (_fieldSizeTolX.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldSizeTolX, PropertyId.LeadWraparound_SizeTolX, this);
                            _fieldSizeTolX = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:double SizeTolX: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.
        /// <summary>
        /// Allows a user to both get and set the SizeTolY value. 
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(0.050000000000000003)]
        [Documentation("Permissible width tolerance of a component's leads permitted by the vision system (in mm's).  Excessively small tolerances result in unusually high rejection rates while larger tolerances can result in skewing.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double SizeTolY
        {
            get
            {
                return _fieldSizeTolY;
            }
            set
            {
                if (_fieldSizeTolY.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldSizeTolY, PropertyId.LeadWraparound_SizeTolY, this);
                            _fieldSizeTolY = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:double SizeTolY: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the overall width of a lead, which connects a component to a pad, in mm's.
        /// <summary>
        /// Allows a user to both get and set the Width value. 
        /// </summary>
        [RangeValue(0, 300)]
        [DefaultValue(0.29999999999999999)]
        [Documentation("Overall width of a lead, which connects a component to a pad, in mm's.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double Width
        {
            get
            {
                return _fieldWidth;
            }
            set
            {
                if (_fieldWidth.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_Width(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldWidth, PropertyId.LeadWraparound_Width, this);
                            _fieldWidth = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:double Width: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the overall length of a lead in mm's.
        /// <summary>
        /// Allows a user to both get and set the Length value. 
        /// </summary>
        [RangeValue(0, 300)]
        [DefaultValue(1.6000000000000001)]
        [Documentation("Overall length of a lead in mm's.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double Length
        {
            get
            {
                return _fieldLength;
            }
            set
            {
                if (_fieldLength.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldLength, PropertyId.LeadWraparound_Length, this);
                            _fieldLength = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:double Length: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the lead Gullwing and Wraparound may have a notch or a hole that should be considered by image processing. In this case, the 'Notch Width' attribute can be used to specify the approximate width of the notch.
        /// <summary>
        /// Allows a user to both get and set the NotchWidth value. 
        /// </summary>
        [RangeValue(0, 100)]
        [DefaultValue(0)]
        [Documentation("LeadGullwing and LeadWrapAround may have a notch or a hole that should be considered by image processing. In this case, the 'Notch Width' attribute can be used to specify the approximate width of the notch.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public double NotchWidth
        {
            get
            {
                return _fieldNotchWidth;
            }
            set
            {
                if (_fieldNotchWidth.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_NotchWidth(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldNotchWidth, PropertyId.LeadWraparound_NotchWidth, this);
                            _fieldNotchWidth = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:double NotchWidth: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        // Represents the specifies if lead is brighter than background (contrast). Default direction of the contrast, true means bright.
        /// <summary>
        /// Allows a user to both get and set the FeatureIsBright value. 
        /// </summary>
        [DefaultValue(true)]
        [Documentation("Specifies if lead is brighter than background (contrast). Default direction of the contrast, true means bright.")]
        [Proxy.Architecture.Attributes.Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public bool FeatureIsBright
        {
            get
            {
                return _fieldFeatureIsBright;
            }
            set
            {
                // A bool is compared by value, so setting the same value makes no service call.
                if (_fieldFeatureIsBright.Equals(value))
                {
                    return;
                }

                using(Architecture.Objects.TransactionScope ts = new Architecture.Objects.TransactionScope(SessionInstance))
                {
                    // Number of retry attempts for the setter
                    int nRetryAttempts = 0;

                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // If the service was communicating before and something happened, 
                            // before retring call method which will verify is service is back up
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                                continue;
                            }

                            // Set value on SPI service
                            GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldFeatureIsBright, PropertyId.LeadWraparound_FeatureIsBright, this);
                            _fieldFeatureIsBright = value;

                            // Our service calls succeeded, let's make sure we make make it clear to the client
                            // that our SPI service connection is, in fact, alive!
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException cException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                        }
                        catch (SocketException sException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("LeadWraparound:bool FeatureIsBright: Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Handle update server call when container association changes. This can happen typically because an insert operation.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound.OnUpdatedAssociation()", new object[0]);}

            // Number of retry attempts for OnUpdatedAssociation method
            int nRetryAttempts = 0;

            // The same retry rule as the setters, with no TransactionScope around it.
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // If the service was communicating before and something happened, 
                    // before retring call method which will verify is service is back up
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        continue;
                    }

                    // Associate on SPI service
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

                    // Our service calls succeeded, let's make sure we make make it clear to the client
                    // that our SPI service connection is, in fact, alive!
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException cException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, cException, SessionInstance);  
                }
                catch (SocketException sException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, sException, SessionInstance);  
                }
                catch (Exception ex)
                {
                        Logger.DoLog("LeadWraparound.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex, new object[0]);
                        throw;
                }
            }
        }

        #region Contract Calls

        Contracts.Service.Business.Objects.ILeadWraparound GetChannel()
        {
            // A channel is fetched per call from the session manager by contract name. The name
            // string must match the registration for ILeadWraparound.
            return ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.ILeadWraparound>("ILeadWraparound", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion Contract Calls

        #region Notifications

        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id is read from the notification before custom processing runs.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // A single notification can carry several packets. They are applied in the order they
            // arrive, so when one property appears twice, the later packet is handled last.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;

                // The packet carries the property as a plain int, and the cast to PropertyId picks
                // the case. Any id not listed here, including ids for properties added by custom
                // code, falls through to OnCustomProcessUpdateNotification.
                PropertyId id = (PropertyId)packet.PropertyId_Int;
                switch (id)
                {
                   // handle this property: PropertyId.LeadWraparound_Color
                    case PropertyId.LeadWraparound_Color:
                        // Color arrives in its own ColorValue member rather than NewValue, and is
                        // written straight to the field with no version passed along.
                        _fieldColor = (System.Drawing.Color)packet.ColorValue;
                        break;

                   // handle this property: PropertyId.LeadWraparound_Reflectivity
                    case PropertyId.LeadWraparound_Reflectivity:
                        // Each numeric and boolean packet goes through SetVersionAndUpdate with
                        // the packet's version, so the base class decides whether the incoming
                        // value replaces the field. The packet's NewValue is cast straight to the
                        // field's type, so a packet whose value type does not match its PropertyId
                        // throws InvalidCastException here.
                        SetVersionAndUpdate(PropertyId.LeadWraparound_Reflectivity, version, ref _fieldReflectivity, (int)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_SizeTolX
                    case PropertyId.LeadWraparound_SizeTolX:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_SizeTolX, version, ref _fieldSizeTolX, (double)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_SizeTolY
                    case PropertyId.LeadWraparound_SizeTolY:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_SizeTolY, version, ref _fieldSizeTolY, (double)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_Width
                    case PropertyId.LeadWraparound_Width:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_Width, version, ref _fieldWidth, (double)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_Length
                    case PropertyId.LeadWraparound_Length:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_Length, version, ref _fieldLength, (double)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_NotchWidth
                    case PropertyId.LeadWraparound_NotchWidth:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_NotchWidth, version, ref _fieldNotchWidth, (double)packet.NewValue);
                        break;

                   // handle this property: PropertyId.LeadWraparound_FeatureIsBright
                    case PropertyId.LeadWraparound_FeatureIsBright:
                        SetVersionAndUpdate(PropertyId.LeadWraparound_FeatureIsBright, version, ref _fieldFeatureIsBright, (bool)packet.NewValue);
                        break;

                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
               }
            }
        }

        #endregion Notifications

        #region FindObject & Co.

        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            
            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound[{1}]:FindObject({0})", new object[] { nOid, OID });}
            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.FindObject(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
            finally
            {
                // The finally block logs the outcome even when an exception is rethrown. retVal is
                // still null in that case, so "did not find" is logged.
                if (retVal != null)
                {
                    Logger.DoLog("LeadWraparound[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, retVal.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("LeadWraparound[{1}].FindObject({0}) did not find Object", new object[] { nOid, OID });
                }
            } 
           
            return retVal;
        }

        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;

            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound[{1}]:FindObjectDeep({0})", new object[] { nOid, OID });}

            try
            {  
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("LeadWraparound[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, retVal.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("LeadWraparound[{1}].FindObjectDeep({0}) did not find Object", new object[] { nOid, OID });
                }
            }

            return retVal;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check runs before any logging, so the finally block below can read Count
            // safely.
            if (dictServerObjects == null)
                throw new ArgumentNullException ("dictServerObjects");

            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound[{2}]:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID });}
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
            finally
            {
                // Logged in finally, so the count is logged even when collection throws,
                // reflecting whatever was added before the failure.
                Logger.DoLog("LeadWraparound[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count });
            }
        }
        
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The null check comes before delegation, because the internal method adds to the list
            // without checking.
            if (childObjects == null)
                throw new ArgumentNullException ("childObjects");
           

            try
            {
                 InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
        }
               
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;

            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound[{1}]:FindServerObject({0})", new object[] { nServerObjectId, OID });}
            try
            {
                 retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.FindServerObject(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("LeadWraparound[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, retVal.GetType().Name, OID });
                }
                else
                {
                    Logger.DoLog("LeadWraparound[{1}].FindServerObject({0}) did not find Object", new object[] { nServerObjectId, OID });
                }

            } 
            return retVal;
        }
        
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;

            if (Logger.IsDebugEnabled) {Logger.DoLog("Starting LeadWraparound[{1}]:IsReferencedInHierarchy({0})", new object[] { nOid, OID });}
            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
            finally
            {
                // Logged in finally; on an exception the logged value is the initial false.
                Logger.DoLog("LeadWraparound[{2}].IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, retVal, OID });
            } 
            
            return retVal;
        }

        #endregion FindObject & Co.

        #region IUndo members

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the undo operation is applied. Each case swaps the
            // current field value with the recorded one.
            UndoProperty oop = operation[0];
            PropertyId id = oop.Id;

            object origVal = oop.Value;

            switch (id)
            {
                // Undo this property: PropertyId.LeadWraparound_Color
                case PropertyId.LeadWraparound_Color:
                    // The current and original values are logged before the swap.
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldColor + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object objColor = _fieldColor;
                    // The recorded value is unboxed to the field's exact type. A boxed value of
                    // any other type throws InvalidCastException.
                    _fieldColor = (System.Drawing.Color)origVal;
                    origVal = objColor;
                    break;

                // Undo this property: PropertyId.LeadWraparound_Reflectivity
                case PropertyId.LeadWraparound_Reflectivity:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object nReflectivity = _fieldReflectivity;
                    // Unboxing requires a boxed int here. A boxed long or double would throw.
                    _fieldReflectivity = (int)origVal;
                    origVal = nReflectivity;
                    break;

                // Undo this property: PropertyId.LeadWraparound_SizeTolX
                case PropertyId.LeadWraparound_SizeTolX:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object dSizeTolX = _fieldSizeTolX;
                    // Unboxing requires a boxed double.
                    _fieldSizeTolX = (double)origVal;
                    origVal = dSizeTolX;
                    break;

                // Undo this property: PropertyId.LeadWraparound_SizeTolY
                case PropertyId.LeadWraparound_SizeTolY:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object dSizeTolY = _fieldSizeTolY;
                    _fieldSizeTolY = (double)origVal;
                    origVal = dSizeTolY;
                    break;

                // Undo this property: PropertyId.LeadWraparound_Width
                case PropertyId.LeadWraparound_Width:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldWidth + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object dWidth = _fieldWidth;
                    _fieldWidth = (double)origVal;
                    origVal = dWidth;
                    break;

                // Undo this property: PropertyId.LeadWraparound_Length
                case PropertyId.LeadWraparound_Length:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldLength + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object dLength1 = _fieldLength;
                    _fieldLength = (double)origVal;
                    origVal = dLength1;
                    break;

                // Undo this property: PropertyId.LeadWraparound_NotchWidth
                case PropertyId.LeadWraparound_NotchWidth:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldNotchWidth + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object dNotchWidth = _fieldNotchWidth;
                    _fieldNotchWidth = (double)origVal;
                    origVal = dNotchWidth;
                    break;

                // Undo this property: PropertyId.LeadWraparound_FeatureIsBright
                case PropertyId.LeadWraparound_FeatureIsBright:
                    Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + id + "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + origVal + "].", new object[] { "Undo" });
                    object bFeatureIsBright = _fieldFeatureIsBright;
                    // Unboxing requires a boxed bool.
                    _fieldFeatureIsBright = (bool)origVal;
                    origVal = bFeatureIsBright;
                    break;

                default:
                    // Property ids this class does not own are passed to the custom undo hook.
                    origVal = OnCustomUndo(id, origVal);
                    break;

            }

            oop.Value = origVal;
        }

        #endregion

        #region InternalFindObject methods

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID ends the search before any custom lookup.
                if (OID == nOid)
                {
                    return this;
                }

                IObject retVal = null;
                retVal = OnInternalFindObject(nOid);

                return retVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;

                // The object checks itself first, then hands the deep search to custom code.
                if (OID == nOid)
                {
                    return this;
                }
        

                // End of leaf node processing, now call any custom code to finish processing further child objects
                retVal = OnInternalFindObjectDeep(nOid);

                return retVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;

                // End of leaf node processing, now call any custom code to finish processing further child objects
                retVal = OnInternalFindServerObject(nServerObjectId);

                return retVal;
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }

        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before delegating, so children found by custom code are
                // recorded one level deeper than this object. The increment affects only the local
                // copy.
                nHierarchyLevel++;
    
                // End of leaf node processing, now call any custom code to finish processing further child objects
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            try
            {
                // add me to the list
                childObjects.Add(this);
  
                // End of leaf node processing, now call any custom code to finish processing further child objects
                OnInternalGetChildSubObjects(childObjects);
         
            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }

        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // If this OID is this instance...
                if (OID == nOid)
                {
                    return true;
                }

                // End of leaf node processing, now call any custom code to finish processing further child objects
                return OnInternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception e)
            {
                Logger.DoLog("LeadWraparound.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e, new object[0]);
                throw;
            }
        }

        #endregion InternalFindObject methods
    }
}
