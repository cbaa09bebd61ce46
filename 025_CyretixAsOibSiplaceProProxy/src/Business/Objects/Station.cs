/*
 * Proxies a station object held by a remote object server: reads go through a service channel, and
 * values held in the local backing fields are used only for the offset rule and defaults.
 * GetStationRestrictions and Supports send the call with the topology, element and configure-type
 * enums passed as ints, inside the same retry loop that hands communication errors to
 * ReliableChannelHelper. StationTopologyConfigurations instead works locally from the station
 * type's configuration table for the current SoftwareVersion, filtered through GetConfiguredType
 * and the IsNever/TestFor flag checks. After binary deserialization the callback rebinds the
 * session, caches resource objects by OID and restores parent links. The obsolete constructor
 * creates the server object in a temporary folder inside a transaction scope on the default
 * session.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

    using ProxyArch = Architecture;
    using ProxyBizTypes = Business.Types;
    using ProxyBiz = Business;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    [Serializable, SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed partial class Station : ProxyArch.BaseClasses.ServerObjectBase, ProxyBiz.Interfaces.IDownloadableDevice, IDeserializationCallback
    {
        #region Fields

        private DictionaryProxy<int, string> _fieldComments;
        private HardwareConfiguration _fieldHardwareConfiguration;
        private ListProxy<ExternalLink> _fieldExternalLinks;
        private StaticVisionSystem _fieldStaticVisionSystem;

        /// <summary>
        /// Backing fields start at neutral defaults (false, zero, None, Standard, a single space)
        /// until server data is loaded; OnSetOffsetBusinessRuleCheck writes the three offset fields
        /// directly.
        /// </summary>
        private bool _fieldCanScanComponentBarcodes = false;
        private bool _fieldHasPCBBarcodeReadingSystem = false;
        private double _fieldOffsetX = 0d;
        private double _fieldOffsetY = 0d;
        private double _fieldOffsetZ = 0d;
        private ProxyBizTypes.SkipBoardWithUnknownBarcode _fieldSkipPCB = ProxyBizTypes.SkipBoardWithUnknownBarcode.None;
        private string _fieldIPName = "";
        private int _fieldIPAddress = 0;
        private double _fieldFixedConveyorRailDefaultDistanceOffset = 0d;
        private bool _fieldAllow407TraceSOKO = false;
        private int _fieldMaxNumberOfPlacementsPerGantry = 0;
        private bool _fieldTraceabilitySystem = false;
        /// <summary>
        /// Both Coupler fields are readonly, so each instance keeps the same Coupler object for its
        /// lifetime.
        /// </summary>
        private readonly Coupler _fieldHardwareConfigurationId = new Coupler();
        private bool _fieldEnableAlternativeComponents = false;
        private bool _fieldOddShapedComponentOption = false;
        private string _fieldSoftwareVersion = " ";
        private ProxyBizTypes.StationTopologyConfiguration _fieldDefaultStationTopologyConfiguration = ProxyBizTypes.StationTopologyConfiguration.Standard;
        private bool _fieldWhisperDownTheLine = false;
        private readonly Coupler _fieldStaticVisionSystemId = new Coupler();

        #endregion

        #region Properties

        public Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>> StationRestrictions
        {
            // Unlike StationTopologyConfigurations, this getter has no null check on Type and
            // indexes directly by SoftwareVersion, so a missing version is not turned into an
            // empty result.
            get { return Type.Restrictions[SoftwareVersion]; }
        }

        public ProxyBizTypes.StationTopologyConfiguration[] StationTopologyConfigurations
        {
            // Lists only the topologies whose diagonal entry for HardwareConfigurationVersion_4
            // carries no Never or NeverCombined bit; the result is built fresh on every read.
            get 
            {
                List<ProxyBizTypes.StationTopologyConfiguration> stcs = new List<ProxyBizTypes.StationTopologyConfiguration>();

                // With no station type the getter returns an empty array rather than failing.
                if (Type != null)
                {
                    Dictionary<ProxyBizTypes.StationTopologyConfiguration, Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>>> dictConfigurations;

                    // When no entry exists for SoftwareVersion, TryGetValue leaves the out
                    // variable null and the array comes back empty.
                    Type.GetStationConfigurations().TryGetValue(SoftwareVersion, out dictConfigurations);
                    if (dictConfigurations != null)
                    {
                        // An element absent from a configuration maps to Undefined, which then
                        // goes through the same flag test as any other value.
                        stcs.AddRange(dictConfigurations.Where(de => !IsNever(GetConfiguredType(de.Value, ProxyBizTypes.StationRestrictionElements.HardwareConfigurationVersion_4))).Select(de => de.Key));
                    }
                }

                return stcs.ToArray();
            }
        }
        #endregion

        #region Bizrules 
		
        /// <summary>
        /// Constant true; the attributes only describe the property to the model and editor
        /// metadata.
        /// </summary>
        [Model(true)]
        [DefaultValue(true), Documentation("Always true for stations"), PropertyStereoType(PropertyType.Primitive)]
        public bool RecipeDownload
        {
            get
            {
                return true;
            }
        }
        #endregion Bizrules

        #region MethodBusinessRuleChecks
        #region Begin OnSetOffset Rule 1 
        /// <summary>
        /// Stores the offsets locally without any server call, then registers this object with the
        /// session through RequiresReloadOnRollback.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY, double dZ)
        {
             _fieldOffsetX = dX;
             _fieldOffsetY= dY;
             _fieldOffsetZ= dZ;
			SessionInstance.RequiresReloadOnRollback(this);
             
        }
        #endregion End OnSetOffset Rule 1 
        #endregion  Method Business Rule Cheks 

        /// <summary>
        /// Returns a dictionary that contains station configuration restrictions with corresponding configure type.
        /// </summary>
        public Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>> GetStationRestrictions(ProxyBizTypes.StationTopologyConfiguration stationTopologyConfiguration)
        {
            // Any exception that escapes the retry loop is logged under a StationRestrictions
            // label and rethrown unchanged.
            try
            {
                Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>> dictReturn = new Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>>();
				
                // The channel works on plain ints, so the enum is cast before sending and the
                // reply is cast back below.
                Int32 stcInt = (Int32)stationTopologyConfiguration;

                Dictionary<Int32, Dictionary<Int32, Int32>> dictRetVal = null;

                // Each pass calls the server once and breaks on success; communication and socket
                // errors go to HandleCommunicationError, which receives tries by reference and so
                // can change how many passes remain. Other exceptions leave the loop at once.
                for (int tries = 0; tries < SessionInstance.MaxNumberOfRetryAttempts; tries++)
                {
                    try
                    {
                        dictRetVal = GetChannel().GetStationRestrictions_Int(OID, stcInt);
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                    }
                }
				
                // If every attempt failed without throwing, or MaxNumberOfRetryAttempts is zero or
                // less, dictRetVal stays null and an empty dictionary is returned.
                if (dictRetVal != null)
                {
                    foreach (KeyValuePair<Int32, Dictionary<Int32, Int32>> dc in dictRetVal)
                    {
                        Dictionary<Int32, Int32> dictInner = dc.Value;
                        // Casting ints to enums does no range check, so a server value with no
                        // matching enum member passes through as an unnamed enum value.
                        Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType> dictInner2 = dictInner.ToDictionary(dcInner => (ProxyBizTypes.StationRestrictionElements)dcInner.Key, dcInner => (ProxyBizTypes.ConfigureType)dcInner.Value);

                        // Keys come from a dictionary and the cast is one-to-one, so Add cannot
                        // see a duplicate; for example {3: {5: 1}} becomes {(element)3:
                        // {(element)5: (type)1}}.
                        dictReturn.Add((ProxyBizTypes.StationRestrictionElements)dc.Key, dictInner2);
                    }
                }
				
                return dictReturn;
            }
            catch (Exception ex)
            {
                Logger.DoLog("Station:StationRestrictions(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks if a feature is supported in given station topology.
        /// </summary>
        public bool Supports(ProxyBizTypes.StationRestrictionElements sre, ProxyBizTypes.ConfigureType configureType, ProxyBizTypes.StationTopologyConfiguration stc)
        {
            // Same retry pattern as GetStationRestrictions, sending topology, element and
            // configure type as ints.
            try
            {
                Int32 stcInt = (Int32)stc;
				
                Int32 sreInt = (Int32)sre;
                Int32 configureTypeInt = (Int32)configureType;
				
                object retVal = null;
				
                for (int tries = 0; tries < SessionInstance.MaxNumberOfRetryAttempts; tries++)
                {
                    try
                    {
                        retVal = GetChannel().Supports2_Int(OID, stcInt, sreInt, configureTypeInt);
                        break;
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                    }
                }
				
                // A null reply, meaning no attempt succeeded, reads as false; any other reply is
                // unboxed to bool, and a non-bool would raise InvalidCastException, which the
                // outer catch logs and rethrows.
                return ((retVal != null) && (bool)retVal);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Station:Supports(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #region Private Methods

        /// <summary>
        /// Returns the configured type for the given restriction element from the given station configuration restriction collection.
        /// Configured type not defined is returned if there is no entry for the given restriction element.
        /// </summary>
        private static ProxyBizTypes.ConfigureType GetConfiguredType(Dictionary<ProxyBizTypes.StationRestrictionElements, Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType>> dictStationConfigureCollection, ProxyBizTypes.StationRestrictionElements sre)
        {
            // The element is used as both outer and inner key, so only the diagonal entry counts:
            // for HardwareConfigurationVersion_4 the lookup is
            // [HardwareConfigurationVersion_4][HardwareConfigurationVersion_4].
            if (dictStationConfigureCollection.ContainsKey(sre))
            {
                Dictionary<ProxyBizTypes.StationRestrictionElements, ProxyBizTypes.ConfigureType> dictConfigureCollection = dictStationConfigureCollection[sre];
                // A null inner dictionary is treated like a missing one and yields Undefined.
                if (dictConfigureCollection != null)
                {
                    if (dictConfigureCollection.ContainsKey(sre))
                    {
                        return dictConfigureCollection[sre];
                    }
                }
            }
			
            return ProxyBizTypes.ConfigureType.Undefined;
        }

        private static bool IsNever(ProxyBizTypes.ConfigureType nConfigureTypeFlags)
        {
            // True if the value shares any bit with Never or with NeverCombined.
            return TestFor(nConfigureTypeFlags, ProxyBizTypes.ConfigureType.Never) ||
                   TestFor(nConfigureTypeFlags, ProxyBizTypes.ConfigureType.NeverCombined);
			
        }

        private static bool TestFor(ProxyBizTypes.ConfigureType nAllFlags, ProxyBizTypes.ConfigureType testFlag)
        {
            // Matches when any bit of testFlag is set, not all of them, so a multi-bit testFlag
            // succeeds on a partial overlap.
            if ((nAllFlags & testFlag) != 0)
                return true;
			
            return false;
        }
        #endregion

        //--------------------------------------------------------------------------
        /// <summary>
        /// The Method Gettype()
        /// returns: StationType
        /// </summary>
        /// <returns>Value of StationType</returns>
        //--------------------------------------------------------------------------
        public StationType Gettype()
        {
            // Returns the Type property; distinct from object.GetType only by letter case.
            return Type;
        }

        #region IDeserializationCallback Interface
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Runs first because the cache registration below reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);			
            
            if ((_session != null) && IsResourceObject)
            {
                // Only resource objects are placed in the session cache, keyed by OID.
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Parent links are restored last, after the session and cache are in place.
            SetParentsAfterDeserialization();
        }
        #endregion 


        //----------------------------------------------------------
        /// <summary>
        /// Obsolete -- Use parameter constructor that takes a Session
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Station(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Station(ProxyBizTypes.ResourceIDs resourceId)
        {
            // Uses the default SessionInstance; the scope is committed only if the loop exits
            // without throwing.
            using (Architecture.Objects.TransactionScope tc = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                for (int tries = 0; tries < SessionInstance.MaxNumberOfRetryAttempts; tries++)
                {
                    try
                    {
                        // While the service is marked down and the session is not initializing, a
                        // pass only runs ForceCheckAlive with tries by reference and makes no
                        // creation attempt.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tries);
                        }
                        else
                        {
                            //get a temporary Folder form the Session
                            int tempFolderOID = SessionInstance.GetTempFolder(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType.Station).OID;
                            // Creates the server-side station for resourceId inside the temporary
                            // folder and loads the returned data into this instance.
                            LoadData(GetChannel().CreateFromFolder_Int((int)resourceId, tempFolderOID));

                            // A successful creation marks the service alive again before leaving
                            // the loop.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, ce, SessionInstance);
                    }
                    catch (SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tries, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
						// Any other exception is logged and rethrown, which skips the commit.
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Station(ProxyBizTypes.ResourceIDs resourceId): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Reached whether the loop ended by success or by running out of attempts.
                tc.Commit();
            }
        }
    }
}
