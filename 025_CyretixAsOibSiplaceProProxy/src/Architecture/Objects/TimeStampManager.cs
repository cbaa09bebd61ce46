/*
 * Client-side proxy for a server time-stamp manager object. The Find*, child and hierarchy
 * overrides log, then call their Internal* counterparts, which match only this object's own OID
 * and add no children. The time-stamp queries go to a typed service channel obtained from
 * SessionManager for SessionInstance. They all use the same retry loop: communication and socket
 * errors are passed to ReliableChannelHelper together with the retry counter, and any other
 * exception is logged and rethrown. Object ids returned by the server are turned into proxy
 * objects through SessionInstance.GetObject or Conversion.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;

    /// <summary>
    /// A named object that holds no data of its own beyond what NamedObjectBase keeps, and has no
    /// child objects; all real work is a remote call through GetChannel.
    /// </summary>
    [Serializable]
    public sealed class TimeStampManager : NamedObjectBase, IProxy
    {
        #region Constructors

        internal TimeStampManager(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.TimeStampManager data)
            : base(session)
        {
            // LoadData is empty, so the contract data passed in is neither read nor kept; only the
            // base constructor's use of the session has any effect.
            LoadData(data);
        }

        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            //Nothing to do here. NamedObject does not provide any additional information.
        }


        private void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.TimeStampManager data)
        {
        }

        #endregion Constructors

        #region Methods

        public override void Reload()
        {
        }
        /// <summary>
        /// If InternalFindObject throws, the finally block still runs with retVal null, so the
        /// exception is followed by a "did not find Object" entry. Only the start message depends
        /// on IsDebugEnabled.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The outcome is logged on every call, on success and after an exception alike.
                if (retVal != null)
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
            }
            return retVal;
        }
        /// <summary>
        /// Same logging pattern as FindObject. The deep search still matches only this object,
        /// because InternalFindObjectDeep has nothing below it to search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            try
            {
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
            }
            return retVal;
        }
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,
                                                   int nHierarchyLevel,
                                                   Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // This is checked before the try block so that the finally block can read
            // dictServerObjects.Count without a null dictionary.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // Count is the size of the whole dictionary, including entries the caller put in
                // earlier. InternalGetChildServerObjects adds nothing, so the logged number equals
                // the count passed in.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }
        /// <summary>
        /// Unlike the other overrides, this one writes no start or result log; only failures are
        /// logged.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        public override IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retVal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            try
            {
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, this.ToString());
                else
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
            }
            return retVal;
        }
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this.ToString());
            }
            return retVal;
        }
        /// <summary>
        /// Returns one time stamp through the return value and the begin time stamp through the out
        /// parameter, both as reported by the server for identity.OID.
        /// </summary>
        public double GetTrackedTimeStamps(Identity identity, out double dTimeStampBegin)
        {
            double retVal = 0.0;
            // The out value is set before the loop so that it is defined even if no attempt
            // succeeds.
            dTimeStampBegin = 0.0;
            Int32 nRetries = 0;
            // The loop ends through break on success, through a rethrow, or when
            // HandleCommunicationError advances nRetries by ref to the limit. If the limit is 0 or
            // less, no call is made and 0.0 is returned.
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // GetChannel is called again on each attempt, so a retry uses whatever channel
                    // SessionManager supplies after the error was handled.
                    retVal = GetChannel().GetTrackedTimeStamps(identity.OID, out dTimeStampBegin);
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, SessionInstance);
                    // continue skips the break, so the same request is sent again with the counter
                    // as updated by HandleCommunicationError.
                    continue;
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TimeStampManager:GetTrackedTimeStamps(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
                break;
            }
            // When every attempt failed with a communication or socket error, this is still the
            // initial 0.0.
            return retVal;
        }
        /// <summary>
        /// The server returns the time stamp and the OID of an object; that OID is resolved to a
        /// local proxy through the session.
        /// </summary>
        public double GetObjectWithTimeStamp(Identity identity, out ServerObjectBase serverObject)
        {
            double retVal = 0.0;
            serverObject = null;
            Int32 nRetries = 0;
            int nOID = 0;
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    retVal = GetChannel().GetObjectWithTimeStamp(identity.OID, out nOID);
                    // The cast is inside the try, so if GetObject returns something that is not a
                    // ServerObjectBase, the InvalidCastException goes to the general catch and is
                    // rethrown without a retry.
                    serverObject = (ServerObjectBase)SessionInstance.GetObject(nOID);
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TimeStampManager:GetObjectWithTimeStamp(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
                break;
            }
            return retVal;
        }
        /// <summary>
        /// The server answers with time stamps keyed by integer OID, and Conversion.ToProxy maps
        /// those keys to Identity objects of this session.
        /// </summary>
        [Obsolete("Please use method GetObjectWithSpecifiedTimeStamps2 instead.")]
        public Dictionary<Identity, double> GetObjectWithSpecifiedTimeStamps(Identity identity, Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType[] nObjectTypes, bool bPropagateRecursively, out ServerObjectBase serverObject)
        {
            // Starting with an empty dictionary means an exhausted retry loop converts and returns
            // an empty result instead of null.
            Dictionary<Int32, double> retVal = new Dictionary<int, double>();
            serverObject = null;
            Int32 nRetries = 0;
            int nOID = 0;
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    retVal = GetChannel().GetObjectWithSpecifiedTimeStamps_Int(identity.OID, Conversion.ToDataContractList(nObjectTypes), bPropagateRecursively, out nOID);
                    serverObject = (ServerObjectBase)SessionInstance.GetObject(nOID);
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TimeStampManager:GetObjectWithSpecifiedTimeStamps(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
                break;
            }
            return Conversion.ToProxy(retVal, SessionInstance);
        }
        /// <summary>
        /// Uses the third server variant. Each OID maps to a pair whose double is the time stamp
        /// and whose int is passed on to Conversion.ToProxyDict, which builds the IObject-keyed
        /// result.
        /// </summary>
        public Dictionary<IObject, double> GetObjectWithSpecifiedTimeStamps2(Identity identity, Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType[] nObjectTypes, bool bPropagateRecursively, out ServerObjectBase serverObject)
        {
            Dictionary<Int32, KeyValuePair<double, int>> retVal = new Dictionary<int, KeyValuePair<double, int>>();
            serverObject = null;
            Int32 nRetries = 0;
            int nOID = 0;
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // nObjectTypes is converted to the contract type list before sending;
                    // bPropagateRecursively is passed through unchanged.
                    retVal = GetChannel().GetObjectWithSpecifiedTimeStamps3_Int(identity.OID, Conversion.ToDataContractList(nObjectTypes), bPropagateRecursively, out nOID);
                    serverObject = (ServerObjectBase)SessionInstance.GetObject(nOID);
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TimeStampManager:GetObjectWithSpecifiedTimeStamps(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
                break;
            }
            return Conversion.ToProxyDict(retVal, SessionInstance);
        }
        /// <summary>
        /// Same flow as the other obsolete overload, except that bUseOid is forwarded to the second
        /// server variant.
        /// </summary>
        [Obsolete("Please use method GetObjectWithSpecifiedTimeStamps2 instead.")]
        public Dictionary<Identity, double> GetObjectWithSpecifiedTimeStamps(Identity identity, Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType[] nObjectTypes, bool bPropagateRecursively, bool bUseOid, out ServerObjectBase serverObject)
        {
            Dictionary<Int32, double> retVal = new Dictionary<int, double>();
            serverObject = null;
            Int32 nRetries = 0;
            int nOID = 0;
            while (nRetries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    retVal = GetChannel().GetObjectWithSpecifiedTimeStamps2_Int(identity.OID, Conversion.ToDataContractList(nObjectTypes), bPropagateRecursively, bUseOid, out nOID);
                    serverObject = (ServerObjectBase)SessionInstance.GetObject(nOID);
                }
                catch (CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, ce, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, se, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TimeStampManager:GetObjectWithSpecifiedTimeStamps(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
                break;
            }
            return Conversion.ToProxy(retVal, SessionInstance);
        }

        #endregion Methods

        #region PrivateMethods

        /// <summary>
        /// The channel is requested by the contract name "ITimeStampManager" and bound to this
        /// object's session; every remote method here goes through it.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.ITimeStampManager GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.ITimeStampManager>("ITimeStampManager", SessionInstance);
        }

        #endregion PrivateMethods


        #region Internal methods

        /// <summary>
        /// A TimeStampManager has no children, so only its own OID can match; any other id yields
        /// null.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            if (OID == nOid)
                return this;
            return null;
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            if (OID == nOid)
                return this;
            return null;
        }

        /// <summary>
        /// The server object id is compared with OID, so the two ids are treated as the same number
        /// space for this object.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            if (OID == nServerObjectId)
                return this;
            return null;
        }

        /// <summary>
        /// Intentionally empty: there are no child server objects to add, and the dictionary is
        /// left as passed.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)

        {
        }

        public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }

        /// <summary>
        /// True only when nOid is this object's own OID, because nothing below it can reference
        /// other objects.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                    return true;
                return false;
            }
            catch (Exception e)
            {
                Logger.DoLog("TimeStampManager:InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }

        }
        #endregion Internal methods

        /// <summary>
        /// The explicit interface gives callers the raw service channel instead of this wrapper.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
    }
}
