/*
 * Represents a scanner type record from the remote SIPLACE Pro service on the client side, and
 * exposes three read-only scanner settings. An instance gets its data in one of two ways: from a
 * data contract passed to a constructor, or by fetching one over a service channel by OID or path.
 * Load and Reload share a retry loop whose attempt counter is advanced only by
 * ReliableChannelHelper; unexpected exceptions are logged and rethrown. LoadData runs under
 * LockObject, copies the settings into fields, fixes the OID and registers the instance in the
 * session's ObjectCache. The public navigation overrides wrap their Internal counterparts with
 * logging, and those check this object's own OID before handing off to base-class hooks.
 */
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using IProxy=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Binary-serializable; after deserialization the instance reattaches itself to a session
    /// through IDeserializationCallback rather than through any constructor.
    /// </summary>
    [Serializable]
    public sealed class ScannerType : StaticObjectBase, IDeserializationCallback, IUndo, IProxy
    {
        #region N-Way IDeserializationCallback Mechanism

        /// <summary>
        /// Called once the whole object graph has been deserialized, so parent references can be
        /// restored safely at the end.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session has to be set first, because the cache registration below reads
            // _session; it is taken from whichever session is currently initializing
            // deserialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Without a session, or for a non-resource object, the instance is not added to the
            // static-object cache, but parents are still restored.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            SetParentsAfterDeserialization();
        }

        #endregion N-Way IDeserializationCallback Mechanism

        #region new logic

        /// <summary>
        /// Holds the values returned by the three public properties; LoadData overwrites them, and
        /// the initial 6 and 40 match the DefaultValue attributes on those properties.
        /// </summary>
        private bool _fieldVerificationDataRequired;
        private int _fieldMaxBarcodesPerComponents = 6;
        private int _fieldMaxBarcodesLength = 40;

        /// <summary>
        /// Makes no service call and has no session; it only marks the object loaded, so the
        /// properties return the field defaults false, 6 and 40.
        /// </summary>
        public ScannerType()
        { 
            IsLoaded = true;
        }

        /// <summary>
        /// Fetches the contract by OID from the service, using the retry loop in Load(int).
        /// </summary>
        internal ScannerType(int nOid, Session session) : base(session)
        {
            Load(nOid);
        }

        internal ScannerType(string strPath, Session session) : base(session)
        {
            Load(strPath);
        }


        /// <summary>
        /// Builds the object from a contract the caller already holds, with no service round trip.
        /// </summary>
        internal ScannerType(Contracts.Data.Business.Objects.ScannerType data, Session session) : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException for any other contract type; a null
        /// argument passes the cast and then fails in LoadData when data.OID is read.
        /// </summary>
        internal ScannerType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((Contracts.Data.Business.Objects.ScannerType)data);
        }

        /// <summary>
        /// Retries until i reaches MaxNumberOfRetryAttempts; the loop never increments i itself,
        /// and relies on the helper calls that take it by ref. If the attempts run out, the method
        /// returns without LoadData ever having been called.
        /// </summary>
        private void Load(int nOid)
        {
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the service is marked dead outside session initialization, an attempt
                    // is spent on a health check instead of a load; during initialization the call
                    // is made regardless.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Marking the service alive after a successful load lets later calls skip
                        // the health-check branch.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    // Communication and socket failures go to the helper, which may advance i; the
                    // loop then tries again. Any other exception ends the loop immediately.
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ScannerType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike Load(int), this variant has no alive check and calls the channel on every
        /// attempt.
        /// </summary>
        private void Load(string strPath)
        {
            int i = 0;
            while (i < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ScannerType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Data of any other contract type, or null, makes `as` yield null, so the call is silently
        /// ignored.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.ScannerType scannerType = data as Contracts.Data.Business.Objects.ScannerType;
            if (scannerType != null)
            {
                LoadData(scannerType);
            }
        }

        /// <summary>
        /// Every load path ends here, whether from a constructor, Load, Reload or LoadDataFromBase;
        /// the lock serializes concurrent loads into the same instance.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.ScannerType data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading ScannerType with OID: {0}", data.OID);
                // This method marks the object both loaded and a resource object, so a later call
                // on the same instance returns at this point with the fields unchanged.
                if (IsLoaded && IsResourceObject)return;
                // IsLoaded stays false until the final line, so if any step below throws, the
                // object is left not loaded.
                IsLoaded = false;

              
                // A negative OID is replaced with its session mapping when one exists, and the
                // contract object itself is modified. For example, -5 with MapOids {-5: 1042}
                // becomes 1042; a negative OID with no entry is kept as is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID is set before AddNamedObject, so the cache is keyed by the final,
                // possibly remapped, value.
                SetOid(data.OID);

                _fieldVerificationDataRequired = data.VerificationDataRequired;
                _fieldMaxBarcodesPerComponents = data.MaxBarcodesPerComponents;
                _fieldMaxBarcodesLength = data.MaxBarcodesLength;
                // Named-object data from the base class is loaded after this type's own fields and
                // before the cache registration.
                base.LoadData(data);
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                UpdateObjectType(ObjectType.ScannerType);

                // Runs the base-class completion hook while still under the lock and before
                // IsLoaded becomes true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Re-fetches by the current OID using the same retry and alive-check pattern as Load(int),
        /// then passes the result through LoadData and its early-return rule.
        /// </summary>
        public override void Reload()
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
                        Contracts.Data.Business.Objects.ScannerType result = GetChannel().LoadNi(OID);
                        LoadData(result);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ScannerType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The property has only a getter, so its value changes only through LoadData.
        /// </summary>
        [DefaultValue(false)]
        [ Model(true)]
        [ Documentation("When working with a barcode scanner for traceability purposes, " +
                          "this flag indicates whether barcode information should to be " +
                          "downloaded from SIPLACE Pro to placement machines in the line. " +
                          "Default: False")]
        [ PropertyStereoType(PropertyType.Primitive)]
        public bool VerificationDataRequired
        {
            get { return _fieldVerificationDataRequired; }
        }

        /// <summary>
        /// RangeValue(1, 100) is metadata only; the getter returns whatever LoadData received,
        /// without checking it.
        /// </summary>
        [DefaultValue(6)]
        [ RangeValue(1, 100)]
        [ Model(true)]
        [ Documentation("Maximum count of barcodes per component this scanner type can handle.")]
        [ PropertyStereoType(PropertyType.Primitive)]
        public int MaxBarcodesPerComponents
        {
            get { return _fieldMaxBarcodesPerComponents; }
        }

        [DefaultValue(40)]
        [ RangeValue(1, 100)]
        [ Model(true)]
        [ Documentation("Maximum length of a barcode this scanner type can handle.")]
        [ PropertyStereoType(PropertyType.Primitive)]
        public int MaxBarcodesLength
        {
            get { return _fieldMaxBarcodesLength; }
        }

        /// <summary>
        /// Access to the service via a reliable channel. This will affect
        /// all operations which use the generic method to create a channel
        /// </summary>
        /// <returns>A proxy to the service.</returns>
        private IScannerType GetChannel()
        {
            // Asks SessionManager on every call, so each retry attempt uses whatever channel the
            // session supplies at that moment.
            return SessionManager.GetChannel<IScannerType>("IScannerType", SessionInstance);
        }



        /// <summary>
        /// Returns the service channel, not this object, to callers going through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return this.GetChannel();
        }

        #region overrides

        /// <summary>
        /// The start message is written only when debug logging is on, but the result message in
        /// finally is written on every call. After an exception obj is still null, so that message
        /// reports "did not find Object" before the exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject obj = null;

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                }
            }
            return obj;
        }

        /// <summary>
        /// Follows the same log-and-rethrow pattern as FindObject, around the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject obj = null;

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
                }
            }
            return obj;
        }


        /// <summary>
        /// The null check comes before the try, so a null dictionary is thrown without an error log
        /// entry.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if(dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The count logged includes any entries the caller had already put in the
                // dictionary before the call.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Unlike the other wrappers, it writes no start or result log, only an error log on
        /// failure.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if(childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Has the same structure as FindObject; the ID is compared against OID in
        /// InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject obj = null;

            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }

            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
            }
            return obj;
        }

        /// <summary>
        /// If the inner call throws, finally still logs "returning: False" before the exception
        /// propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReferenced = false;
            
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }

            try
            {
                bReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, ToString());
            }
            return bReferenced;
        }



        #endregion overrides

        #region IUndo

        /// <summary>
        /// Only the first UndoProperty of the operation is used. Its value passes through
        /// OnCustomUndo and the result is written back into that same UndoProperty; no field of
        /// this object is changed here.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty p = operation[0];
            PropertyId propertyId = p.Id;
            object value = p.Value;

            {
                value = OnCustomUndo(propertyId, value);
            }

            p.Value = value;
        }
        

        #endregion IUndo

        #region Object Navigation
        
        /// <summary>
        /// This method should never be called directly because it does not return the
        /// correct instance of possible derived classes. Use FindObject instead.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID short-circuits the search before any sub-object
                // is examined.
                if (OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Searches the object cache (deep search) for an object with the specified oid
        /// Search delegates recursively to all referenced objects
        /// This method should never be called directly because it does not return the
    	/// correct instance of possible derived classes. Use FindObjectDeep instead.
        /// </summary>
        /// <param name="nOid">Oid of requested object</param>
        /// <returns>Found object or null if not found</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject fndObject = null;
    
                if (OID == nOid)
                {
                    return this;
                }
                
                
                // Any OID other than this object's own is resolved entirely by the base-class
                // hook, which returns null when nothing is found.
                fndObject = OnInternalFindObjectDeep(nOid);
                
                return fndObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        
        /// <summary>
        /// Searches the server object for an object that has the specified unique server object ID.
        /// 
        /// This method should never be called directly because it does not return the
    	/// correct instance of possible derived classes. Use FindServerObject instead.
        /// </summary>
        /// <param name="nServerObjectId">Unique ID of server object</param>
        /// <returns>Found object or null if not found</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject fndObject = null;
    
                // The server object ID is compared with OID, so for this type the two identifiers
                // are treated as the same number space.
                if (this.OID == nServerObjectId)
                {
                    return this;
                }
                
                
                fndObject = OnInternalFindServerObject(nServerObjectId);
                
                return fndObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Collect all child server objects
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">If true only loaded Objects are included</param>
        /// <param name="nHierarchyLevel">If 0 child objects are collected deep,
        ///									If > 0 nHierarchyLevel specifies the maximum
        ///									depth to search (1 means no child objects deeper
        ///									than first hierarchy level are collected)	</param>
        /// <param name="dictServerObjects">All child server objects AND distance to object</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, 
                                                          int nHierarchyLevel, 
                                                          Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Like InternalGetChildServerObjects above, the body is empty: a scanner type adds no
        /// child objects, so the list and dictionary passed in come back unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An object counts as referenced in its own hierarchy when the OID is its own;
                // otherwise the answer comes from the base-class hook.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ScannerType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion Object Navigation

        #endregion
    }
}
