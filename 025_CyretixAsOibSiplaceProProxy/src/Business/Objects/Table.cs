/*
 * Acts as the client-side proxy for a table object held by a remote server, reached through
 * GetChannel(). Each server call runs in a retry loop bounded by
 * SessionInstance.MaxNumberOfRetryAttempts, and every write shown here runs inside a
 * TransactionScope that is committed only when the loop ends without a rethrown exception. Each
 * pass first checks SessionInstance.IsServiceAlive and, while the session is neither alive nor
 * initializing, asks ReliableChannelHelper to force a liveness check; communication and socket
 * errors go to the helper with the loop counter by reference, while other exceptions are logged
 * and rethrown. After server calls that change feeders or track areas, private hooks register the
 * new sub-object with AddSubObject and then call BusinessRuleReload. OnLoadData copies the
 * random-setup flag from loaded data, and deserialization rebinds the instance to a special
 * session and re-registers resource objects in the static object cache.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    #endregion

    #region Class Table

    /// <summary>
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed partial class Table : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        /// <summary>
        ///   
        /// </summary>
        private bool _fieldAllowRandomSetupDuringOnlinePreparation;

        /// <summary>
        ///   
        /// </summary>
        private DictionaryProxy<int, TrackArea> _fieldTrackAreas;

        /// <summary>
        ///   
        /// </summary>
        private double _fieldOffsetX;

        /// <summary>
        ///   
        /// </summary>
        private double _fieldOffsetY;

        /// <summary>
        ///   
        /// </summary>
        private double _fieldOffsetZ;

        /// <summary>
        ///   
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;

        /// <summary>
        ///   
        /// </summary>
        private bool _fieldFrozen;

        /// <summary>
        ///   
        /// </summary>
        private DictionaryProxy<int, TrackInformation> _fieldTrackInformations;

        /// <summary>
        ///   
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;

        /// <summary>
        ///   
        /// </summary>
        private int _fieldSplitLevel;

        /// <summary>
        ///   
        /// </summary>
        private TableType _fieldType;

        #endregion

        #region Inherited Properties

        /// <summary>
        /// Readonly, so this Coupler instance is assigned once by the initializer and is never
        /// replaced afterwards.
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();

        #endregion
        #region Properties

        public System.Collections.Generic.Dictionary<System.Int32, IFeeder> FeederList
        {
            get
            {
                // A fresh dictionary is built on every read, so adding or removing entries in the
                // result leaves TrackAreas untouched. Example: track 1 loaded with feeder A, track
                // 2 not loaded, and track 3 loaded without a feeder yields only {1: A}.
                var tracksWithFeeders = new Dictionary<Int32, IFeeder>();

                foreach (var ta in TrackAreas)
                {
                    var obj = ta.Value;
                    // An area counts only when it is loaded and also carries a feeder, so a feeder
                    // sitting on an area that is not loaded is left out.
                    if (obj.Loaded == true && obj.Feeder != null)
                    {
                        // Keyed by the TrackAreas key, the same key GetFeederFromStartTrack uses
                        // as the start track.
                        tracksWithFeeders.Add(ta.Key, obj.Feeder);
                    }
                }

                return tracksWithFeeders;
            }
        }

        /// <summary>
        /// In case the flag is activated Setup Center allows the user to distribute the contained
        /// components of the table freely on the feeder tracks, when the table is prepared online (Random Setup).
        /// </summary>
        /// <value>
        /// 
        /// </value>
        [System.ComponentModel.DefaultValue(false)]
        [Documentation("In case the flag is activated Setup Center allows the user to distribute the contained components of the table freely on the feeder tracks, when the table is prepared online (Random Setup).")]
        [Model(true)]
        public System.Boolean AllowRandomSetupDuringOnlinePreparation
        {
            get
            {
                // Returns the locally cached value without a server call; the setter updates it
                // after a successful server write, and OnLoadData updates it from loaded data.
                return _fieldAllowRandomSetupDuringOnlinePreparation;
            }
            set
            {
                // Writing the value it already holds is a no-op: no server call, no transaction
                // and no rollback entry.
                if (_fieldAllowRandomSetupDuringOnlinePreparation.Equals(value))
                {
                    return;
                }

                // Commit below is reached whenever the loop ends without a rethrow; if every pass
                // ends in a communication or socket error, the loop runs out, Commit still runs
                // and the cached field keeps its old value.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Each pass is one attempt. The counter is passed by reference to
                    // ReliableChannelHelper, so the helper can move it and change how many passes
                    // remain.
                    for (int i = 0; i < (long)SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // While the service is marked dead outside session initialization,
                            // nothing is sent; the helper checks liveness and the loop moves on to
                            // the next pass.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            // The server write comes first, so if it throws, neither the rollback
                            // record nor the cached field is touched.
                            GetChannel().set_AllowRandomSetupDuringOnlinePreparation(OID, value);
                            // Records the old value before the next line overwrites it; swapping
                            // these two lines would record the new value instead.
                            RollbackManager.Set(_fieldAllowRandomSetupDuringOnlinePreparation, PropertyId.Table_AllowRandomSetupDuringOnlinePreparation, this);
                            _fieldAllowRandomSetupDuringOnlinePreparation = value;
                            // A successful call shows the channel works, so the session is marked
                            // alive again for later calls.
                            SessionInstance.IsServiceAlive = true;

                            break;
                        }
                        catch (CommunicationException commEx)
                        {
                            // Communication and socket errors are not rethrown here; the helper,
                            // working with the shared counter, decides whether another pass
                            // follows.
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception ends the loop at once: it is logged and
                            // rethrown, so the scope is left without Commit.
                            Logger.DoLog("Table:bool AllowRandomSetupDuringOnlinePreparation: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }
            }
        }

        /// <summary />
        [Model(false)]
		[Obsolete("Please do not use this property. It is used in the Desk only. The returned object might cause problems when accessing its parent objects. A Table is a server object and by that it can have more than one parent. If you need to know the parents, use the Session.GetObjectsInUse() method.")]
		public StationLocation StationLocationContext
        {
            get
            {
                // No local cache backs this property: every read asks the server, and the result
                // stays null when the server returns null or when all attempts fail.
                StationLocation result = default(StationLocation);


                // Reads run without a TransactionScope, unlike the setter and the other calls in
                // this class.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation value = GetChannel().get_StationLocationContextNi(OID);
						// Only a non-null server object gets wrapped, and the warning is logged on
						// each such read, including the read the setter makes.
						if (value != null)
						{
                            Logger.DoLog(Logger.LogLevel.Warning,
							             "Usage of StationLocationContext detected, this might corrupt the nonserver object cache! This: {0}, returned StationLocation OID: {1}",
							             this, value.OID);
							// Gets an existing local proxy, or creates one, for the returned data
							// object through ObjectInstanceHelper, passing this table as both of
							// the last two arguments.
							result = ObjectInstanceHelper.GetOrCreateNonserverReference<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StationLocation, StationLocation>(SessionInstance, value, this, this);
						}

						SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table:ProxyBiz.StationLocation StationLocationContext: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return result;
            }
            set
            {
                // Reading the current value costs a full server round-trip through the getter,
                // plus its warning log when a location is set.
                var oldRelation = StationLocationContext;

                // Skips the write when both values are null or when the old one Equals the new
                // one; the ReferenceEquals checks keep a null old value from being dereferenced.
                if ((!ReferenceEquals(oldRelation, null) && oldRelation.Equals(value)) || (ReferenceEquals(oldRelation, null) && (object)value == null))
                {
                    return;
                }

                // Called before the transaction opens and before any server call is made.
                ValidateObjectSessionInstances(value);

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {

                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }
							
                            // A non-null value goes to the server as its OID through the Ref
                            // variant; null goes through the plain setter, so the server gets
                            // either an identifier or a clearing null.
                            if ((object)value != null)
                            {
                                GetChannel().set_StationLocationContextRef(OID, value.OID);
                            }
                            else
                            {
                                GetChannel().set_StationLocationContext(OID, null);
                            }
							
							// Unlike AllowRandomSetupDuringOnlinePreparation, no RollbackManager
							// entry is made and no local field changes; the relation lives only on
							// the server.
							SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("Table:ProxyBiz.StationLocation StationLocationContext: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    transactionScope.Commit();
                }


            }
        }

		#endregion
		#region MethodsPublic

        /// <summary>
        /// </summary>
        /// <param name="pInsertTrackArea"> </param>
        public bool InsertTrackArea(TrackArea pInsertTrackArea)
        {
            // The outer try logs and rethrows every exception, including ones from the
            // business-rule hook. The inner loop catches only communication and socket errors, so
            // any other failure leaves the loop and lands here.
            try
            {
                // Only the OID crosses the channel, and a null track area is sent as a null id.
                var pInsertTrackAreaInt = pInsertTrackArea != null ? (int?)pInsertTrackArea.OID : null;
                bool outReturnValue = false;
                // Stays false if every attempt ends in a communication or socket error, and that
                // false is then passed to the hook and returned.
                bool proxyReturn = false;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            proxyReturn = GetChannel().InsertTrackArea(OID, pInsertTrackAreaInt);
                            SessionInstance.IsServiceAlive = true;
                            
                            break;
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                    }

                    outReturnValue = proxyReturn;
                    transactionScope.Commit();
                }

                // Runs after Commit: the inserted area is registered as a sub-object,
                // BusinessRuleReload follows, and the server's result comes back unchanged.
                outReturnValue = OnInsertTrackAreaBusinessRuleCheck(outReturnValue, pInsertTrackArea);

                return outReturnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Table:InsertTrackArea(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pFeeder"> </param>
        /// <param name="lStartTrack"> </param>
        /// <param name="bIsFixed"> </param>
        /// <returns> </returns>
        private bool OnAssignFeederBusinessRuleCheck(System.Boolean proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder pFeeder, System.Int32 lStartTrack, System.Boolean bIsFixed)
        {
            // Registers the passed feeder as a sub-object and then reloads; the server result
            // passes through unchanged, and the start track and fixed flag are not used.
            AddSubObject(pFeeder);
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="dX"> </param>
        /// <param name="dY"> </param>
        /// <param name="dZ"> </param>
        private void OnSetOffsetBusinessRuleCheck(Double dX, Double dY, Double dZ)
        {
            // Stores the offsets locally without any server call or RollbackManager entry; instead
            // the session is told this object must be reloaded if a rollback happens.
            _fieldOffsetX = dX;
            _fieldOffsetY = dY;
            _fieldOffsetZ = dZ;

            SessionInstance.RequiresReloadOnRollback(this);
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pFeeder"> </param>
        /// <param name="lStartTrack"> </param>
        /// <param name="bIsFixed"> </param>
        /// <returns> </returns>
        private bool OnLoadFeederBusinessRuleCheck(bool proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder pFeeder, System.Int32 lStartTrack, System.Boolean bIsFixed)
        {
            // Same pattern as the assign hook: the feeder is added as a sub-object, then the
            // reload runs, and the server result is returned as it came.
            AddSubObject(pFeeder);
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="lTrack"> </param>
        private bool OnRemoveFeederFromTrackBusinessRuleCheck(System.Boolean proxyReturn, Int32 lTrack)
        {
            // No sub-object is added or removed here; only BusinessRuleReload runs, and the server
            // result passes through.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pTrayReserve"></param>
        private bool OnRemoveTrayReserveBusinessRuleCheck(System.Boolean proxyReturn, TrayReserve pTrayReserve)
        {
            // The tray reserve argument is not used; only the reload runs.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pFeeder"> </param>
        private bool OnRemoveFeederBusinessRuleCheck(System.Boolean proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder pFeeder)
        {
            // The removed feeder is not touched locally; only the reload runs before the server
            // result is returned.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pInsertTrackArea"> </param>
        private bool OnInsertTrackAreaBusinessRuleCheck(bool proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TrackArea pInsertTrackArea)
        {
            // The inserted track area becomes a sub-object before the reload, in the same order as
            // the feeder hooks.
            AddSubObject(pInsertTrackArea);
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="pFeeder"> </param>
        /// <param name="lOldStartTrack"> </param>
        private bool OnChangeFeederBusinessRuleCheck(System.Boolean proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeeder pFeeder, System.Int32 lOldStartTrack)
        {
            // The old start track is ignored; the reload alone follows a feeder change.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="startTrack"> </param>
        /// <param name="feederTypr"> </param>
        private System.Int32 OnGetEndTrackWithOutAdditionalBlockedTracksBusinessRuleCheck(System.Int32 proxyReturn, System.Int32 startTrack, IFeederType feederTypr)
        {
            // Returns the server's end track unchanged, with no reload and no use of the start
            // track or feeder type.
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="bSetFeedersFixed"> </param>
        /// <param name="bSetComponentsFixed"> </param>
        private void OnSetAllFixedBusinessRuleCheck(System.Boolean bSetFeedersFixed, System.Boolean bSetComponentsFixed)
        {
            // Both flags are ignored here; only a reload follows.
            BusinessRuleReload();
        }

        /// <summary>
        /// </summary>
        /// <param name="bSetFeedersUnFixed"> </param>
        /// <param name="bSetComponentsUnFixed"> </param>
        private void OnSetAllUnFixedBusinessRuleCheck(System.Boolean bSetFeedersUnFixed, System.Boolean bSetComponentsUnFixed)
        {
            // As with the fix-all hook, the flags are ignored and only a reload runs.
            BusinessRuleReload();
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="feederType"> </param>
        /// <param name="lStartTrack"> </param>
        /// <param name="bIsFixed"> </param>
        private bool OnLoadFeeder2BusinessRuleCheck(bool proxyReturn, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType feederType, System.Int32 lStartTrack, System.Boolean bIsFixed)
        {
            // No sub-object is added, because only a feeder type is at hand here, not a feeder
            // instance.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="feederType"> </param>
        private IFeeder OnLoadFeederOnFirstAvailableTrackBusinessRuleCheck(IFeeder proxyReturn, IFeederType feederType)
        {
            // The feeder the server returned is itself registered as a sub-object before being
            // handed back to the caller.
            AddSubObject(proxyReturn);
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        /// <param name="feeder"> </param>
        private bool OnLoadFeederOnFirstAvailableTrack2BusinessRuleCheck(bool proxyReturn, IFeeder feeder)
        {
            // Registers the given feeder as a sub-object, reloads, then returns the server's
            // success flag.
            AddSubObject(feeder);
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        ///   library function to get the feeder for a given start track
        /// </summary>
        public bool GetFeederFromStartTrack(int lStartTrack, out IFeeder ppFeeder)
        {
            // Example: if TrackAreas has key 5 whose area holds no feeder, ppFeeder stays null and
            // false is returned; a missing key gives the same result.
            ppFeeder = null;

            if (TrackAreas.ContainsKey(lStartTrack))
            {
                // ContainsKey guards the indexer, so the lookup happens only for a key that is
                // present.
                ppFeeder = TrackAreas[lStartTrack].Feeder;
            }

            return ppFeeder != null;
        }

        // Return Trackdata

        /// <summary>
        /// </summary>
        /// <param name="nTrack"> </param>
        public TrackArea GetTrackArea(int nTrack)
        {
            // Walks every pair and compares keys instead of indexing, so an absent track simply
            // yields null.
            TrackArea trackArea = null;

            foreach (KeyValuePair<int, TrackArea> item in TrackAreas)
            {
                if (item.Key == nTrack)
                {
                    trackArea = item.Value;
                    break;
                }
            }

            return trackArea;
        }

        /// <summary>
        /// </summary>
        /// <param name="lStartTrack"> </param>
        /// <param name="ppTrackArea"> </param>
        public bool GetTrackArea(int lStartTrack, out TrackArea ppTrackArea)
        {
            // Unlike the one-argument overload, this indexes TrackAreas directly with no
            // ContainsKey check; true means the stored area is non-null.
            ppTrackArea = null;
            ppTrackArea = TrackAreas[lStartTrack];
            return ppTrackArea != null;
        }

        /// <summary>
        /// Returns pick up point value, n&gt; 0 finger &lt;0 nozzle number
        /// </summary>
        /// <param name="lStartTrack"></param>
        /// <param name="pComponentShape"></param>
        /// <param name="dPickupAngle"></param>
        /// <returns> </returns>
        public Int32 GetPUPValue(Int32 lStartTrack, ComponentShape pComponentShape, Double dPickupAngle)
        {
            try
            {
                // The start track travels in the variable named proxyReturn; it is the second
                // argument of the server call, not its result.
                Int32 proxyReturn = lStartTrack;
                // A null shape is sent as a null id; the angle is passed through as is.
                System.Int32? pComponentShapeInt = pComponentShape != null ? (int?)pComponentShape.OID : null;
                System.Double dPickupAngleFloat = dPickupAngle;
                object proxyReturnTemp = null;
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                                continue;
                            }

                            proxyReturnTemp = GetChannel().GetPUPValue(OID, proxyReturn, pComponentShapeInt, dPickupAngleFloat);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                        }
                    }

                    transactionScope.Commit();
                }
                // The answer arrives as an object and is unboxed to Int32, so a value of any other
                // boxed type throws InvalidCastException, which the outer catch logs. A null
                // answer, including the case where every attempt fails, gives 0, which the
                // summary's finger/nozzle sign scheme assigns to neither.
                if (proxyReturnTemp != null)
                {
                    System.Int32 outReturnValue = (System.Int32)proxyReturnTemp;
                    return outReturnValue;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Table:GetPUPValue(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="proxyReturn"> </param>
        private bool OnShiftFeedersFromBlockedTracksBusinessRuleCheck(bool proxyReturn)
        {
            // Only a reload follows shifting feeders off blocked tracks; the server result passes
            // through.
            BusinessRuleReload();
            return proxyReturn;
        }

        /// <summary>
        /// </summary>
        private void OnBusinessRuleCheckSetType()
        {
            // Reloads after the table type is set on the server.
            BusinessRuleReload();
        }

        /// <summary>
        /// </summary>
        /// <param name="bFix"> </param>
        /// <param name="bApplyToComponentsAlso"> </param>
        private void OnFixFeedersAndComponentsBusinessRuleCheck(System.Boolean bFix, System.Boolean bApplyToComponentsAlso)
        {
            // Both flags are ignored; the reload is the only local effect.
            BusinessRuleReload();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// </summary>
        /// <param name="resourceId"> </param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Table(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Table(ResourceIDs resourceId)
        {
            // Uses the SessionInstance the object already has during construction. With no folder
            // given, the server creates the object in the session's temporary folder for
            // ObjectServerType.Table, and LoadData fills this proxy from the returned data.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // Looked up inside the loop, so the temporary folder is fetched again on
                        // every attempt.
                        Int32 tempFolder = SessionInstance.GetTempFolder(ObjectServerType.Table).OID;

                        // The enum value is cast to Int32 for the channel; a failure here before
                        // LoadData leaves the proxy unloaded.
                        LoadData(GetChannel().CreateFromFolder_Int((Int32)resourceId, tempFolder));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="resourceId"> </param>
        /// <param name="folder"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TableProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Table(ResourceIDs resourceId, Folder folder)
        {
            // Same flow as the resource-only constructor, but the server object is created in the
            // given folder instead of the temporary one.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // The folder is dereferenced here; a null folder raises
                        // NullReferenceException, which the general catch logs and rethrows.
                        LoadData(GetChannel().CreateFromFolder_Int((Int32)resourceId, folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="resourceId"> </param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Table(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Table(ResourceIDs resourceId, string strName, string strUserText)
        {
            // Creates in the temporary folder like the first constructor, but also sends name and
            // user text with the create call.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        Int32 tempFolder = SessionInstance.GetTempFolder(ObjectServerType.Table).OID;

                        // Name and user text go to the server in the same call that creates the
                        // object, so no separate write follows.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((Int32)resourceId, tempFolder, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="resourceId"> </param>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Table(ResourceIDs resourceId, Folder folder, string strName, string strUserText)
        {
            // Combines an explicit folder with name and user text; a null folder fails the same
            // way as in the folder-only constructor.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithNameUserText_Int((Int32)resourceId, folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="resourceId"> </param>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Table(ResourceIDs resourceId, Folder folder, string strName)
        {
            // Explicit folder and name, with no user text; uses the name-only create call on the
            // channel.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            continue;
                        }

                        // LoadData runs only after the server returns the created object; if the
                        // create call throws, nothing is loaded.
                        LoadData(GetChannel().CreateFromFolderWithName_Int((Int32)resourceId, folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException commEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, commEx, SessionInstance);
                    }
                    catch (SocketException socketEx)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketEx, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Table(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        #endregion
		#region MoreMethodsPublic
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="dataObjectBase"></param>
		protected override void OnLoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
		{
			// Only a data object of the contract Table type updates the cache; any other type or
			// null leaves the flag untouched, and this is the only field copied here.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table x = dataObjectBase as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Table;
			if (!ReferenceEquals(x, null))
			{
				_fieldAllowRandomSetupDuringOnlinePreparation = x.AllowRandomSetupDuringOnlinePreparation;
			}
		}
		#endregion

        #region MethodsExplicitInterfaceImplementation
		
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // sets SessionInstance with a special instance
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // _session is still checked for null after SetSessionInstance; when it is null, cache
            // registration is skipped but the parents are still restored below.
            if (_session != null)
            {
                if (IsResourceObject)
                {
                    // Resource objects are registered in the session's static object cache, keyed
                    // by their OID.
                    _session.ObjectCache.AddStaticObject(OID, this);
                }
            }

            // Runs in every case, after any cache registration, to restore parent links after
            // deserialization.
            SetParentsAfterDeserialization();
        }

        #endregion
    }

    #endregion
}
