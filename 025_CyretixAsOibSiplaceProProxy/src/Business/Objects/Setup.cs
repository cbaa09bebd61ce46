/*
 * Client-side proxy for a setup object that lives on a remote service. It creates or loads that
 * object through the ISetup channel, keeps local copies of its scalar properties and of three
 * child collections, and sends local changes back to the service. Nearly every remote call uses
 * the same retry loop: it runs until the call succeeds or SessionInstance.MaxNumberOfRetryAttempts
 * is reached. Communication and socket failures go to ReliableChannelHelper, and any other
 * exception is logged and rethrown. Local state is filled or merged only by LoadData, which the
 * constructors, Load, Reload and LoadDataFromBase all end in. After that, server notifications and
 * Undo keep the copied fields current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ServiceTypesBiz=Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using ProxyBizTypes=Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using DataTypesArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using DataTypesBiz=Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyArchBaseClasses = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArchObjects = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyArchInterfaces=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyBizInterfaces=Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ComponentModel;
using ProxyArchCollections=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using ProxyArchRollback=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using CommunicationBiz=Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.ServiceModel;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	///<summary>
	/// General recipe transferred to SIPLACE prior to placing or optimizing.
	///</summary>
	[Serializable]
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class Setup 
		: 
		ProxyArch.BaseClasses.ServerObjectBase,
		ProxyBizInterfaces.IReferableNamedObject,
		ProxyArchInterfaces.IObject,
		System.Runtime.Serialization.IDeserializationCallback,
		ProxyArchInterfaces.IProxy,
		ProxyArchInterfaces.IUndo
	{
		///<summary>
		/// Returns this object as NamedObjectBase to have access to NamedObjectBase members which may be hidden by members in this object.
		///</summary>
		[Model(false)]
		public ProxyArch.BaseClasses.NamedObjectBase AsNamedObjectBase {
			// Returns the same instance typed as NamedObjectBase, so callers can reach base
			// members that a same-named member on Setup would otherwise hide. No copy is made.
			get { return this; }
		}

		///<summary>
		/// Returns a list of stations
		///</summary>
		public ProxyBiz.Station[] StationList {
			get {
				// Builds a new array on each read from the StationInLine keys of StationSetups, so
				// the order follows the dictionary's enumeration. Changing the array does not
				// affect the setup. If StationSetups has not been created yet by LoadData, this
				// getter cannot run.
				List<ProxyBiz.Station> stationList = new List<ProxyBiz.Station>();
				foreach (ProxyBiz.StationInLine stationInLine in StationSetups.Keys)
					stationList.Add(stationInLine.Station);
				return stationList.ToArray();
			}
		}

		///<summary>
		/// Returns a list of feeders
		///</summary>
		public Dictionary<KeyValuePair<KeyValuePair<StationSetup, StationLocation>, int>, ProxyBizInterfaces.IFeeder> FeederList {
			get {
				// Each key pairs a (StationSetup, StationLocation) pair with a track area number,
				// so one feeder is addressed by station setup, location and track. For example, a
				// feeder in track area 12 of a given location's table ends up under ((setup,
				// location), 12).
				Dictionary<KeyValuePair<KeyValuePair<StationSetup, StationLocation>, int>, ProxyBizInterfaces.IFeeder> result
                    = new Dictionary<KeyValuePair<KeyValuePair<StationSetup, StationLocation>, int>, ProxyBizInterfaces.IFeeder>();
				foreach (StationSetup stationSetup in StationSetups.Values) {
					foreach (StationLocation stationLocation in stationSetup.StationLocations.Values) {
						KeyValuePair<StationSetup, StationLocation> key = new KeyValuePair<StationSetup, StationLocation>(stationSetup, stationLocation);
                        // A location without a table, or a table without track areas, adds
                        // nothing, so locations that are not fitted simply leave no entries.
                        if (stationLocation.Table != null && stationLocation.Table.TrackAreas != null) {
                            foreach (KeyValuePair<int, TrackArea> kvp in stationLocation.Table.TrackAreas) {
                                TrackArea trackArea = kvp.Value;
                                // Only track areas that are marked loaded and that actually carry
                                // a feeder are listed. Unloaded or empty slots are skipped rather
                                // than mapped to null.
                                if (trackArea.Loaded && trackArea.Feeder != null) {
                                    // Dictionary.Add throws ArgumentException if the same
                                    // composite key turns up twice, so this relies on each track
                                    // number appearing once per location.
                                    result.Add(new KeyValuePair<KeyValuePair<StationSetup, StationLocation>, int>(key, kvp.Key), trackArea.Feeder);
                                }
                            }
                        }
					}
				}
				return result;
			}
		}

		///<summary>
		/// Get/set whether to activate RandomSetup for all RandomSetup capable tables
		///</summary>
		[Documentation("Activates or deactivates the option random setup during online preparation for all capable tables.")]
		[Model(false)]
		public ProxyBizTypes.TriState AllowRandomSetupForAllTables {
			get {
                    // Undefined is what the getter returns if no remote call succeeds before the
                    // retry limit is reached.
                    ProxyBizTypes.TriState _returnValue = ProxyBizTypes.TriState.Undefined;
					int retryCount = 0;
                
					// The loop never increments retryCount itself. It ends on break after a
					// successful call, or when ForceCheckAlive or HandleCommunicationError raise
					// retryCount to MaxNumberOfRetryAttempts through the ref parameter. If
					// MaxNumberOfRetryAttempts is zero or less, the service is never called.
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                
                            // The service is called only when the session believes the service is
                            // alive or the session is still initializing. Otherwise this pass only
                            // calls ForceCheckAlive and the loop goes round again without touching
                            // the channel.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                
                                // The value travels as an int and is cast to TriState here.
                                // Nothing is cached, so every read of this property is a fresh
                                // remote call.
                                _returnValue = (ProxyBizTypes.TriState)GetChannel().get_AllowRandomSetupForAllTables_Int(OID);
                                // Marking the service alive after a successful call means later
                                // calls take the direct branch instead of the ForceCheckAlive
                                // branch.
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            // Communication faults are handed to the helper together with
                            // retryCount by ref. The exception is not rethrown here, so the loop
                            // decides whether to try again.
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							// Any exception other than a communication or socket error ends the
							// loop at once. It is logged and rethrown with its original stack.
							Logger.DoLog("Setup:ProxyBizTypes.TriState AllowRandomSetupForAllTables: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
                
                    // On success this holds the service's value; if every attempt failed it is
                    // still Undefined.
                    return _returnValue;
                
			}
			set {
                // The write runs inside a TransactionScope that is committed only after the loop.
                // An exception rethrown from the loop leaves the using block without Commit.
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // Unlike the persisted properties below, this setter has no
                                // equality check and no RollbackManager entry. Every assignment is
                                // sent to the service, and Undo cannot restore the previous value.
                                GetChannel().set_AllowRandomSetupForAllTables_Int(OID, (int)value);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:ProxyBizTypes.TriState AllowRandomSetupForAllTables: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}
		}

		#region Business Rules
		//===========================
		//-- BusinessRule Methods -----
		
		private bool OnAssignLineBusinessRuleCheck(bool proxyReturn, ProxyBiz.Line pLine) {
			// Runs after AssignLine has committed. It calls BusinessRuleReload, stores pLine
			// directly into _fieldLine and passes the service result through unchanged. The Line
			// getter then returns pLine without resolving the coupler.
			BusinessRuleReload();
			_fieldLine = pLine;
			return proxyReturn;
		}
		
		/// <summary>
		/// Called after SetAllFixed commits. The flags are not used here; the method only triggers
		/// BusinessRuleReload so local data can follow the server-side change.
		/// </summary>
		private void OnSetAllFixedBusinessRuleCheck(bool bSetFeedersFixed, bool bSetComponentsFixed) {
			BusinessRuleReload();
		}

		/// <summary>
		/// Counterpart of the SetAllFixed rule: after SetAllUnFixed commits it only triggers
		/// BusinessRuleReload, whatever the flags were.
		/// </summary>
		private void OnSetAllUnFixedBusinessRuleCheck(bool bSetFeedersUnFixed, bool bSetComponentsUnFixed) {
			BusinessRuleReload();
		}
		
        /// <summary>
        /// Called after SynchronizeMTCMultipleTraysPerLevel commits. bActive is ignored and only
        /// BusinessRuleReload runs.
        /// </summary>
        private void OnSynchronizeMTCMultipleTraysPerLevelBusinessRuleCheck(bool bActive)
        {
            BusinessRuleReload();

        }
        #endregion


        ///<summary>
        /// Get reference to the station setup by Station.
        ///</summary>
        public ProxyBiz.StationSetup GetStationSetup(ProxyBiz.Station station)
        {
            // A null station returns null at once. Otherwise the StationSetups entries are scanned
            // linearly.
            if (station != null)
            {
                foreach (KeyValuePair<ProxyBiz.StationInLine, ProxyBiz.StationSetup> kvp in StationSetups)
                {
                    ProxyBiz.StationInLine key = kvp.Key;
                    // Matching uses Station.Equals on the key's station. The first entry in
                    // enumeration order that matches is returned, and no match gives null.
                    if (key.Station.Equals(station))
                        return kvp.Value;
                }
            }

            return null;
        }

        ///<summary>
        /// Get reference to the StationLocation by Location, Station in this setup.
        ///</summary>
        public ProxyBiz.StationLocation GetStationLocation(ProxyBiz.Location location, ProxyBiz.Station station) {
            // Both arguments must be non-null, and the station must belong to this setup.
            // Otherwise the method returns null without touching StationLocations.
            if (location != null && station != null) {
                ProxyBiz.StationSetup stationSetup = GetStationSetup(station);
                if (stationSetup != null) {
                    // The lookup goes through the StationLocations indexer, so what happens for a
                    // location that is not in that dictionary is decided by that collection.
                    return stationSetup.StationLocations[location];
                }
            }
            return null;
        }

        ///<summary>
        /// Get reference to the StationLocation by Location, StationSetup from this setup.
        ///</summary>
        public ProxyBiz.StationLocation GetStationLocation(ProxyBiz.Location location, ProxyBiz.StationSetup stationSetup) {
            if (stationSetup != null && location != null) {
                // Same lookup as the overload above, but the caller supplies the StationSetup
                // directly, so no scan over StationSetups is needed.
                return stationSetup.StationLocations[location];
            }
            return null;
        }


        ///<summary>
        /// Gets the reference to the Stationsetup part of this StationLocation in this setup.
        ///</summary>
        public ProxyBiz.StationSetup GetStationSetup(ProxyBiz.StationLocation stationLocation) {
            // A reverse lookup: each StationSetup is checked with ContainsValue until one holds
            // this exact location. Cost grows with the number of stations times their locations.
            if (stationLocation != null) {
                foreach (ProxyBiz.StationSetup stationSetup in StationSetups.Values) {
                    if (stationSetup.StationLocations.ContainsValue(stationLocation))
                        return stationSetup;
                }
            }
            return null;
        }



        ///<summary>
        /// Returns the station which uses the given table or null otherwise
        ///</summary>
        public ProxyBiz.Station GetStationFromTable(ProxyBiz.Table table) {
            // Searches every location of every station setup for one whose table has the same OID.
            if (table != null) {
                foreach (ProxyBiz.StationSetup stationSetup in StationSetups.Values) {
                    foreach (ProxyBiz.StationLocation stationLocation in stationSetup.StationLocations.Values) {
                        // determine if a station location is valid
                        if (stationLocation.Table != null && stationLocation.Table.OID == table.OID) {
                            return stationLocation.Station;
                        }
                    }
                }
            }
            return null;
        }

        ///<summary>
        /// Returns the station that has the name given as input
        ///</summary>
        public ProxyBiz.Station GetStation(string strStationName) {
            // Names are compared with string ==, which is ordinal and case-sensitive. The first
            // station in key order with that name wins.
            foreach (ProxyBiz.StationInLine stationInLine in StationSetups.Keys) {
                // A null strStationName matches only a station whose Name is also null. No match
                // returns null.
                if (strStationName == stationInLine.Station.Name) {
                    return stationInLine.Station;
                }
            }
            return null;
        }
	

		#region Connector
		// Connector start

        private readonly ProxyArch.Objects.Coupler _fieldLineId = new ProxyArch.Objects.Coupler();
        /// <summary>
        /// Cache for the resolved Line proxy. It is null until first resolved, reset to null on
        /// each LoadData, and set directly by the AssignLine business rule.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Line _fieldLine;
        /// <summary>
        /// The three child collections are created on the first LoadData and afterwards only merged
        /// in place. The notification and search methods therefore assume LoadData has already run.
        /// </summary>
        private ProxyArchCollections.DictionaryProxy<ProxyBiz.StationInLine, ProxyBiz.StationSetup> _fieldStationSetups;
        private ProxyArchCollections.DictionaryProxy<int, string> _fieldComments;
        private ProxyArchCollections.ListProxy<ProxyBiz.ExternalLink> _fieldExternalLinks;
        /// <summary>
        /// These fields hold local copies of the server values. LoadData, update notifications, the
        /// property setters and Undo are the only code that writes them.
        /// </summary>
        private bool _fieldFixAllNozzles = false;
        private bool _fieldWhisperPCBBarcodes = false;
        private Business.Types.WhisperDownTheLineModeBarcodes _fieldWhisperDownTheLineModeBarcodes = Business.Types.WhisperDownTheLineModeBarcodes.Disabled;
        private bool _fieldExternalVirtualInkspotHandling = false;
        private Business.Types.SetupReuseConcept _fieldReuseConcept = Business.Types.SetupReuseConcept.Undefined;
        private Business.Types.WhisperDownTheLineMode _fieldWhisperDownTheLineMode = Business.Types.WhisperDownTheLineMode.Disabled;

		#region Constructors

        /// <summary>
		/// Creates (empty) Setup instance.
		/// </summary>
		/// <remarks> Use this constructor very carefully to avoid creation of too many objects which are empty or not-fully loaded. Never use it if to ensure that the same object is not created
		/// more than once.  </remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Setup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Setup() {
            // This constructor chains to the base parameterless constructor, so it depends on
            // whatever SessionInstance that provides. The new server object is created and loaded
            // inside one transaction.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // With no folder given, the service is asked to create the setup in
                            // the session's temporary folder for Setup objects. The returned data
                            // then fills this proxy through LoadData.
                            int oidFolder = (int)SessionInstance.GetTempFolder(ProxyArchTypes.ObjectServerType.Setup).OID;
                            LoadData(GetChannel().CreateFromFolder(oidFolder));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
	                catch (Exception ex)
					{
						Logger.DoLog("Setup(): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Commit is reached even if every attempt failed, because the loop then simply
				// ends. In that case LoadData never ran and no server object backs this instance.
				tScope.Commit();
            }
		}

        /// <summary>
		/// Creates a SetupProxyBiz.Folder instance on the Service side.
		/// </summary>
        /// <param name="folder">The folder in ProxyBiz where the setup should be created.</param>
		/// <remarks> Use this constructor very carefully to avoid creation of too many objects which are empty or not-fully loaded. Never use it if to ensure that the same object is not created
		/// more than once.  </remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use SetupProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Setup(ProxyBiz.Folder folder) {
            // Same flow as the parameterless constructor, but the object is created in the given
            // folder instead of the temporary folder.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // folder must be non-null because its OID is read here. A null folder
                            // throws NullReferenceException inside the try; the general catch logs
                            // it, rethrows it, and the scope is not committed.
                            LoadData(GetChannel().CreateFromFolder((int)folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

        /// <summary>
		/// Creates a Setup instance on the Service side.
		/// </summary>
        /// <param name="strName">The name for the new setup.</param>
        /// <param name="strUserText">The userText for the new setup.</param>
		/// <remarks> Use this constructor very carefully to avoid creation of too many objects which are empty or not-fully loaded. Never use it if to ensure that the same object is not created
		/// more than once.  </remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Setup(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Setup(string strName, string strUserText) {
            // Creates the object in the temporary Setup folder, with the name and user text set in
            // the same service call rather than through later property writes.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            int oidFolder = (int)SessionInstance.GetTempFolder(ProxyArchTypes.ObjectServerType.Setup).OID;
                            // strName and strUserText are sent as given. Empty or null values are
                            // left for the service to accept or reject.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

        /// <summary>
		/// Creates a Setup instance on the Service side.
		/// </summary>
        /// <param name="folder">The folder in ProxyBiz where the setup should be created.</param>
        /// <param name="strName">The name for the new setup.</param>
        /// <param name="strUserText">The userText for the new setup.</param>
		/// <remarks> Use this constructor very carefully to avoid creation of too many objects which are empty or not-fully loaded. Never use it if to ensure that the same object is not created
		/// more than once.  </remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Setup(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Setup(ProxyBiz.Folder folder, string strName, string strUserText) {
            // Combines an explicit folder with name and user text. The structure matches the other
            // creating constructors: create remotely, load the returned data, then commit.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // folder.OID is cast to int before being sent, and a null folder fails
                            // as described for the folder-only constructor.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText((int)folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
    	            catch (CommunicationException comEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
    	            }
    	            catch (SocketException sockEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
    	            }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

        /// <summary>
		/// Creates a Setup instance on the Service side.
		/// </summary>
        /// <param name="folder">The folder in ProxyBiz where the setup should be created.</param>
        /// <param name="strName">The name for the new setup.</param>
		/// <remarks> Use this constructor very carefully to avoid creation of too many objects which are empty or not-fully loaded. Never use it if to ensure that the same object is not created
		/// more than once.  </remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Setup(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Setup(ProxyBiz.Folder folder, string strName) {
            // Creates the object in the given folder with only a name, through
            // CreateFromFolderWithName. No user text is sent.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // The service's returned data is loaded straight away, so OID and
                            // collections are ready once the constructor returns.
                            LoadData(GetChannel().CreateFromFolderWithName((int)folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
    	            catch (CommunicationException comEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
    	            }
    	            catch (SocketException sockEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
    	            }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}
		
		/// <summary>
		/// Session-aware counterpart of the parameterless constructor. The base class receives the
		/// session, so SessionInstance and GetChannel use that session's adapter.
		/// </summary>
		public Setup(ProxyArch.Objects.Session session)
		    : base(session) {
            // The transaction is opened on the session just passed to the base constructor, so the
            // creation belongs to that session.
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // As in the parameterless variant, the temporary folder is taken from
                            // this session, so each session creates its new setups in its own
                            // temporary folder.
                            int oidFolder = (int)SessionInstance.GetTempFolder(ProxyArchTypes.ObjectServerType.Setup).OID;
                            LoadData(GetChannel().CreateFromFolder(oidFolder));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
	                catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

		
		/// <summary>
		/// Session-aware variant that creates the object in the given folder. folder must belong to
		/// the same service as session, since only its OID is sent.
		/// </summary>
		public Setup(ProxyBiz.Folder folder, 
		              ProxyArch.Objects.Session session)
		    : base(session) {
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder((int)folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
	                catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

		/// <summary>
		/// Session-aware variant that creates the object in the session's temporary folder with a
		/// name and user text in one remote call.
		/// </summary>
		public Setup(string strName, 
		              string strUserText,
		              ProxyArch.Objects.Session session)
		    : base(session) {
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            int oidFolder = (int)SessionInstance.GetTempFolder(ProxyArchTypes.ObjectServerType.Setup).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
	                catch (Exception ex)
					{
						Logger.DoLog("Setup(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

		
		/// <summary>
		/// Session-aware variant with an explicit folder, a name and user text. The creation and
		/// load run inside one transaction on this session.
		/// </summary>
		public Setup(ProxyBiz.Folder folder, 
		              string strName, 
		              string strUserText,
		              ProxyArch.Objects.Session session)
		    : base(session) {
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText((int)folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
    	            catch (CommunicationException comEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
    	            }
    	            catch (SocketException sockEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
    	            }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}

		/// <summary>
		/// Session-aware variant with an explicit folder and a name only. It uses
		/// CreateFromFolderWithName like its obsolete counterpart.
		/// </summary>
		public Setup(ProxyBiz.Folder folder, 
		              string strName,
		              ProxyArch.Objects.Session session)
		    : base(session) {
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName((int)folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
					}
    	            catch (CommunicationException comEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
    	            }
    	            catch (SocketException sockEx)
    	            {
    	                ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
    	            }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tScope.Commit();
            }
		}
		
		/// <summary>
		/// Wraps an existing server object identified by OID. No transaction is opened because the
		/// object is only read, and Load carries its own retry loop.
		/// </summary>
		internal Setup(int nOid, ProxyArch.Objects.Session session)
		    : base(session) {
			Load(nOid);
		}
		
		/// <summary>
		/// Same as the OID constructor, but the service locates the object by path. The path string
		/// is passed through unchanged.
		/// </summary>
		internal Setup(string strPath, ProxyArch.Objects.Session session)
		    : base(session) {
			Load(strPath);
		}
		
		/// <summary>
		/// Builds the proxy from data already fetched, so no remote call is made here at all.
		/// </summary>
		internal Setup(DataTypesBiz.Setup data, ProxyArch.Objects.Session session)
		    : base(session) {
			LoadData(data);
		}
		
		/// <summary>
		/// The direct cast means data that is not a Setup throws InvalidCastException.
		/// LoadDataFromBase, by contrast, silently ignores such data.
		/// </summary>
		internal Setup(DataTypesArch.BaseClasses.NamedObjectBase data, ProxyArch.Objects.Session session)
		    : base(session) {
			LoadData((DataTypesBiz.Setup)data);
		}
		#endregion
		
		#region LoadData
		/// <summary>
		/// Fetches the data by OID and loads it. It returns rather than breaks on success, and if
		/// the attempts run out it ends without loading anything and without an error.
		/// </summary>
		private void Load(int nOid) {
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                }
				catch(Exception ex) {
					Logger.DoLog("Setup.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
            }
		}

		/// <summary>
		/// Path-based counterpart of Load(int), with the same retry handling. Only the service call
		/// differs.
		/// </summary>
		private void Load(string strPath) {
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                }
				catch(Exception ex) {
					Logger.DoLog("Setup.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
            }
		}

		/// <summary>
		/// Called through the base class with loosely typed data. Data that is not a Setup is
		/// ignored, so LoadData runs only for matching types.
		/// </summary>
		internal override void LoadDataFromBase(DataTypesArch.BaseClasses.ObjectBase data) {
			DataTypesBiz.Setup dataSetup = data as DataTypesBiz.Setup;
			if (dataSetup != null) {
				LoadData(dataSetup);
			}
		}


		internal void LoadData(DataTypesBiz.Setup data) {
			// Locking on LockObject keeps two loads of the same proxy, for example a Reload and a
			// notification-driven load, from interleaving their field and collection updates.
			lock (LockObject) {
				// The OID is logged as received, before any temporary-to-server remapping below.
				Logger.DoLog("Loading Setup with OID: {0}", data.OID);
				
				// A resource object that is already loaded is never reloaded. The method returns
				// before the OID, the cache or any field is touched.
				if (IsLoaded && IsResourceObject) return;
				// IsLoaded stays false for the whole load and is set back to true only as the last
				// step. If anything throws part-way through, the object stays marked as not
				// loaded.
				IsLoaded = false;
                // A negative OID is looked up in MapOids, and if found it is replaced in the
                // incoming data itself. Example: data.OID -3 with MapOids[-3] = 1201 becomes 1201
                // before SetOid. A negative OID that is not in the map is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID =  SessionInstance.MapOids[data.OID];
                    }
                }
				SetOid(data.OID);
                // The object is registered in the session cache under its final OID before the
                // fields are filled. Lookups during the rest of this load therefore already find
                // this instance.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
				
				// The three enum properties arrive as ints and are cast here without range checks.
				// An int with no matching enum member is stored as that raw value.
				this._fieldFixAllNozzles = data.FixAllNozzles;
				this._fieldWhisperPCBBarcodes = data.WhisperPCBBarcodes;
				this._fieldWhisperDownTheLineModeBarcodes = (Business.Types.WhisperDownTheLineModeBarcodes)data.WhisperDownTheLineModeBarcodes_Int;
				this._fieldExternalVirtualInkspotHandling = data.ExternalVirtualInkspotHandling;
				this._fieldReuseConcept = (Business.Types.SetupReuseConcept)data.ReuseConcept_Int;
				this._fieldWhisperDownTheLineMode = (Business.Types.WhisperDownTheLineMode)data.WhisperDownTheLineMode_Int;

				// base.LoadData runs after this class's scalar fields are set and before the line
				// coupler and the collections are rebuilt.
				base.LoadData(data);

                // Only the line's OID is stored. _fieldLine is then cleared, so the next Line read
                // resolves the proxy from the updated coupler instead of returning a line from
                // before the load.
                this._fieldLineId.SetOID(data.Line, this.SessionInstance);
                _fieldLine = null;

                // StationSetups --------------------------------------------------
				if (_fieldStationSetups == null) {
                    // Each collection is built with a one-entry bool list: true for StationSetups
                    // here, false for Comments below. The list is passed unchanged into the
                    // DictionaryProxy constructor.
                    List<bool> collectionEnablesCsForSaving = new List<bool>();
                    collectionEnablesCsForSaving.Add(true);
					// Resource objects get the collection without an association id and without
					// change handlers. Only ordinary objects get handlers that reject local edits
					// or forward them to the service.
					if (IsResourceObject) {
						_fieldStationSetups = new ProxyArchCollections.DictionaryProxy<ProxyBiz.StationInLine, ProxyBiz.StationSetup>(
                            this.SessionInstance, this, false, collectionEnablesCsForSaving);
					} else {
						_fieldStationSetups = new ProxyArchCollections.DictionaryProxy<ProxyBiz.StationInLine, ProxyBiz.StationSetup>(
                            this.SessionInstance, this, ProxyArchTypes.AssociationId.Setup_m_spStationSetups, false, collectionEnablesCsForSaving);
						// All three handlers throw NotSupportedException, so callers cannot change
						// StationSetups directly. Its contents come only from the server.
						_fieldStationSetups.DictionaryAdding += OnStationSetupsAdding;
						_fieldStationSetups.DictionaryRemoving += OnStationSetupsRemoving;
						_fieldStationSetups.DictionaryClearing += OnStationSetupsClearing;
					}

                    if (data.StationSetups != null)
                    {
                        foreach (KeyValuePair<DataTypesBiz.StationInLine, DataTypesBiz.StationSetup> mapEntry in data.StationSetups)
                        {
                            DataTypesBiz.StationInLine dataKey = mapEntry.Key;
                            // Keys are built with this.Line, which reads the Line getter and can
                            // resolve the line from the coupler set above. Setting the coupler
                            // before filling the collection is what makes that value current.
                            ProxyBiz.StationInLine newKey = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserverReference<DataTypesBiz.StationInLine, ProxyBiz.StationInLine>(this.SessionInstance, dataKey, _fieldStationSetups, this.Line);

                            DataTypesBiz.StationSetup dataValue = mapEntry.Value;
                            // Values are created as non-server objects under the StationSetups
                            // association. They are owned by this collection rather than being
                            // separate server objects.
                            ProxyBiz.StationSetup newValue = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserver<DataTypesBiz.StationSetup, ProxyBiz.StationSetup>(this.SessionInstance, dataValue, _fieldStationSetups, ProxyArchTypes.AssociationId.Setup_m_spStationSetups, false);

                            _fieldStationSetups.AddInternal(newKey, newValue);
                        }
                    }

                }
                else
                {
                    if (data.StationSetups != null)
                    {
                        // The keys to remove are computed before any additions. The removals are
                        // applied only after the add loop has finished.
                        List<ProxyBiz.StationInLine> removeKeyList = ProxyArchCollections.CollectionHelper.GetItemsToBeRemoved<DataTypesBiz.StationInLine, DataTypesBiz.StationSetup, ProxyBiz.StationInLine, ProxyBiz.StationSetup>(ref _fieldStationSetups, data.StationSetups);
                        foreach (KeyValuePair<DataTypesBiz.StationInLine, DataTypesBiz.StationSetup> mapEntry in data.StationSetups)
                        {
                            DataTypesBiz.StationInLine dataKey = mapEntry.Key;
                            ProxyBiz.StationInLine newKey = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserverReference<DataTypesBiz.StationInLine, ProxyBiz.StationInLine>(this.SessionInstance, dataKey, _fieldStationSetups, this.Line);

                            DataTypesBiz.StationSetup dataValue = mapEntry.Value;
                            ProxyBiz.StationSetup newValue = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserver<DataTypesBiz.StationSetup, ProxyBiz.StationSetup>(this.SessionInstance, dataValue, _fieldStationSetups, ProxyArchTypes.AssociationId.Setup_m_spStationSetups, false);
          
                            // A key that is already present keeps the value it has in the
                            // dictionary. newValue is only inserted for keys that are new in this
                            // load.
                            if (!_fieldStationSetups.ContainsKey(newKey))
                            {
                                _fieldStationSetups.AddInternal(newKey, newValue);
                            }

                        }

                        // Keys that exist locally but are missing from the new data are dropped
                        // last, so new entries are already in place when the old ones go.
                        foreach (ProxyBiz.StationInLine item in removeKeyList)
                        {
                          _fieldStationSetups.RemoveInternal(item);
                        }
                    }
                    else
                    {
                    	// A null StationSetups in the data clears the local dictionary, while an
                    	// empty one takes the merge path. Either way the collection ends up empty.
                    	_fieldStationSetups.ClearInternal();
                    }


                }
                // Comments --------------------------------------------------
				if (_fieldComments == null) {
                    List<bool> collectionEnablesCsForSaving = new List<bool>();
                    // Comments is an int-to-string dictionary whose entries also carry a
                    // collection record id. The record id is taken from the inner pair of
                    // Comments_CR.
                    collectionEnablesCsForSaving.Add(false);
					if (IsResourceObject) {
						_fieldComments = new ProxyArchCollections.DictionaryProxy<int, string>(
                            this.SessionInstance, this, false, collectionEnablesCsForSaving);
					} else {
						_fieldComments = new ProxyArchCollections.DictionaryProxy<int, string>(
                            this.SessionInstance, this, ProxyArchTypes.AssociationId.Setup_m_spComments, false, collectionEnablesCsForSaving);
						_fieldComments.DictionaryAdding += OnCommentsAdding;
						_fieldComments.DictionaryRemoving += OnCommentsRemoving;
						_fieldComments.DictionaryClearing += OnCommentsClearing;
					}

                    if (data.Comments_CR != null)
                    {
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> dataEntry in data.Comments_CR)
                        {
                            int key = dataEntry.Key;
                            int newKey = key;
                            string newValue = dataEntry.Value.Value;
                            // Each Comments_CR entry has the shape key → (record id, text). For
                            // example, 3 → (17, "check") becomes comment key 3 with text "check"
                            // stored under record 17.
                            int cRelId = dataEntry.Value.Key;

                            _fieldComments.AddInternal(newKey, newValue, cRelId);
                        }
                    }

                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // Simple keys are collected for removal first. Entries that are replaced
                        // below are taken out of this list so the final removal pass does not
                        // delete them again.
                        List<int> removeKeyList = ProxyArchCollections.CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> dataEntry in data.Comments_CR)
                        {
                            int key = dataEntry.Key;
                            int newKey = key;
                            string newValue = dataEntry.Value.Value;
                            int cRelId = dataEntry.Value.Key;



                            // The record id, not the text, decides whether an entry is replaced.
                            // Local {5: rec 20} with incoming (5, rec 21) removes key 5 and
                            // re-adds it with record 21. Incoming (5, rec 20) leaves the entry
                            // untouched even if the text differs.
                            if (!_fieldComments.ContainsCollectionRecord(newKey, cRelId))
                            {
                                if (_fieldComments.ContainsKey(newKey))
                                {
                                    _fieldComments.RemoveInternal(newKey);
                                    // Without this Remove, the removal loop below would delete the
                                    // entry that was just re-added under the same key.
                                    removeKeyList.Remove(newKey);
                                }
                                _fieldComments.AddInternal(newKey, newValue, cRelId);
                            }


                        }

                        foreach (int item in removeKeyList)
                        {
                            _fieldComments.RemoveInternal(item);
                        }
                    }
                    else
                    {
                    	// A null Comments_CR clears every local comment.
                    	_fieldComments.ClearInternal();
                    }


                }
                // ExternalLinks --------------------------------------------------
				if (_fieldExternalLinks == null) {

					// ExternalLinks is an ordered list. Besides add, remove and clear, its
					// handlers also forward swap and move operations to the service.
					if (IsResourceObject) {
						_fieldExternalLinks = new ProxyArchCollections.ListProxy<ProxyBiz.ExternalLink>(
                            this.SessionInstance, this, false, false);
					} else {
						_fieldExternalLinks = new ProxyArchCollections.ListProxy<ProxyBiz.ExternalLink>(
                            this.SessionInstance, this, ProxyArchTypes.AssociationId.Setup_m_spExternalLinks, false, false);
						_fieldExternalLinks.ListAdding += OnExternalLinksAdding;
						_fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
						_fieldExternalLinks.ListClearing += OnExternalLinksClearing;
						_fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;
					}

                    if (data.ExternalLinks != null)
                    {
                        foreach (DataTypesBiz.ExternalLink dataEntry in data.ExternalLinks)
                        {
                            // Each incoming link becomes a non-server object under the
                            // ExternalLinks association, appended in the order the data lists
                            // them.
                            ProxyBiz.ExternalLink value = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserver<DataTypesBiz.ExternalLink, ProxyBiz.ExternalLink>(this.SessionInstance, dataEntry, _fieldExternalLinks, ProxyArchTypes.AssociationId.Setup_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(value);
                        }
                    }

                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Maps positions in the incoming list to existing local proxies that can
                        // be reused. For example, three incoming links with a map of {0, 2} reuse
                        // and refresh positions 0 and 2 and create position 1.
                        IDictionary<int, ProxyBiz.ExternalLink> newIndexAndValues = ProxyArchCollections.CollectionHelper.GetNewIndexesAndObjects<DataTypesBiz.ExternalLink, ProxyBiz.ExternalLink>(ExternalLinks, data.ExternalLinks);
                        List<ProxyBiz.ExternalLink> newList = new List<ProxyBiz.ExternalLink>(data.ExternalLinks.Count);

                        int index = 0;
                        foreach (DataTypesBiz.ExternalLink dataEntry in data.ExternalLinks)
                        {
                            ProxyBiz.ExternalLink value = null;
                            if (newIndexAndValues.ContainsKey(index))
                            {
                                value = newIndexAndValues[index];
                                // A reused proxy is refreshed in place with its incoming data, so
                                // references held elsewhere to that link stay valid.
                                value.LoadData(dataEntry);
                            }
                            else
                            {
                                value = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateNonserver<DataTypesBiz.ExternalLink, ProxyBiz.ExternalLink>(this.SessionInstance, dataEntry, _fieldExternalLinks, ProxyArchTypes.AssociationId.Setup_m_spExternalLinks, false);
                            }

                            newList.Add(value);
                            index++;
                        }

                        // The whole rebuilt list is handed to SyncInternal at once, so the local
                        // order ends up matching the incoming data.
                        _fieldExternalLinks.SyncInternal(newList);

                    }
                    else
                    {
                    	_fieldExternalLinks.ClearInternal();
                    }
                }
				// The object type is set and the OnLoadDataComplete hook runs before IsLoaded
				// turns true. Code running in the hook therefore still sees the object as loading.
				UpdateObjectType(ProxyArchTypes.ObjectType.Setup);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

        /// <summary>
        /// Reloads this Setup ServerObject from the server.
        /// </summary>
        public override void Reload()
        {
            // Fetches fresh data by this object's current OID and merges it through LoadData. A
            // resource object that is already loaded is left unchanged because of LoadData's early
            // return.
            int retryCount = 0;

            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    }
                    else
                    {
                        // Reload the object.
                        DataTypesBiz.Setup data = GetChannel().LoadNi(OID);
                        // LoadData merges rather than rebuilds, so proxies already handed out for
                        // collection entries stay the same instances wherever they can be reused.
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException comEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                }
                catch (SocketException sockEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Setup.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
		#endregion
		
		#region Lists/Dicts Handling

        /// <summary>
        /// StationSetups cannot be changed locally. Any add, remove or clear raises
        /// NotSupportedException, and the station setups change only through AssignLine on the
        /// server followed by a load.
        /// </summary>
        private static int OnStationSetupsAdding(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            throw new NotSupportedException(@"Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");
        }

        private static int OnStationSetupsRemoving(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            throw new NotSupportedException(@"Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");
        }

        private static int OnStationSetupsClearing(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            throw new NotSupportedException(@"Modification of this collection is not supported. Please call Setup.AssignLine to modify this collections implicitly.");
        }




        /// <summary>
        /// Forwards a local comment add to the service inside its own committed transaction. This
        /// handler has no retry loop, so communication errors reach whoever changed the collection.
        /// </summary>
        private int OnCommentsAdding(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                // args.Key and args.Value are cast to int and string. The int that CommentsAdd2
                // returns is what this handler gives back to the collection.
                retVal = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                tScope.Commit();
            }
            return retVal;
        }



        /// <summary>
        /// Sends only the key to CommentsRemove and always returns -1. The service identifies the
        /// comment by key alone.
        /// </summary>
        private int OnCommentsRemoving(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                tScope.Commit();
            }
            return retVal;
        }



        /// <summary>
        /// Clears all comments of this object on the service in one call and returns -1.
        /// </summary>
        private int OnCommentsClearing(object sender, ProxyArchCollections.DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                tScope.Commit();
            }
            return retVal;
        }




        /// <summary>
        /// The link is checked against this object's session before its OID is sent. A link from
        /// another session fails at that check, before anything reaches the service.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ProxyArchCollections.ListChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((Business.Objects.ExternalLink)args.Item).OID);
                tScope.Commit();
            }
            return retVal;
        }



        /// <summary>
        /// This runs in the Removing event, while the item is still in the list, so IndexOf still
        /// finds its position. If the same link appears twice, the first position is the one sent.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, ProxyArchCollections.ListChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((Business.Objects.ExternalLink)args.Item));
                tScope.Commit();
            }
            return retVal;
        }



        /// <summary>
        /// Clears all external links on the service with one call inside a committed transaction.
        /// </summary>
        private int OnExternalLinksClearing(object sender, ProxyArchCollections.ListChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                tScope.Commit();
            }
            return retVal;
        }



        /// <summary>
        /// The two indices from args are sent unchanged, so index meaning and range checks follow
        /// ListProxy and the service.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, ProxyArchCollections.ListChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                tScope.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Like swapping, a move sends its two indices unchanged; whether Value1 is the source and
        /// Value2 the target is decided by ListProxy and the service.
        /// </summary>
        private int OnExternalLinksMoving(object sender, ProxyArchCollections.ListChangeArgs args)
        {
            int retVal = -1;
            using (ProxyArch.Objects.TransactionScope tScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                tScope.Commit();
            }
            return retVal;
        }

		#endregion
		
		#region Properties
		
		/// <summary>
		/// Use this type of link to maintain a live connection to a Line object.
		/// </summary>
		[Documentation("Use this type of link to maintain a live connection to a Line object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue((string)null)]
		[Model(true)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Coupler)]
		public Business.Objects.Line Line {
			get {
				// The line is resolved lazily. A cached proxy is returned at once; otherwise it is
				// created from the coupler if the coupler holds an OID. With no OID loaded, the
				// getter returns null.
				if (_fieldLine != null) {
					return _fieldLine;
				} else {
					if (this._fieldLineId.IsLoaded) {
						_fieldLine = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Line>(SessionInstance, _fieldLineId);
					}
					return _fieldLine;
				}}
		}
		
		///<summary>
        /// Link to StationSetupCollection, which contains a list of links to
        /// camera, vision system, and station location per each station in a line.
        ///</summary>
		[Documentation("Link to StationSetupCollection, which contains a list of links to camera, vision system, and station location per each station in a line.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("StationInLine", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.ReferenceNonServerObject)]
		[CollectionType("StationSetup", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
		public ProxyArchCollections.DictionaryProxy<ProxyBiz.StationInLine, ProxyBiz.StationSetup> StationSetups {
			// Returns the live collection, or null before the first LoadData. Changes made through
			// it are rejected by the handlers wired up in LoadData.
			get { return _fieldStationSetups; }
		}
		
		/// <summary>
		/// If True, all nozzles in the setup will not be re-positioned during subsequent optimizations. Default: False
		/// </summary>
		[DefaultValue(false)]
		[Documentation("If True, all nozzles in the setup will not be re-positioned during subsequent optimizations. Default: False")]
		[Model(true)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool FixAllNozzles {
			get { 
				return _fieldFixAllNozzles; }
			set {
				// An unchanged value returns early, so no remote call is made, no transaction is
				// opened and no rollback entry is recorded.
				if (_fieldFixAllNozzles.Equals(value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The service is updated first. The old value is recorded with
                                // RollbackManager only after that call returns, and then the local
                                // field is overwritten, so a failed call leaves both the field and
                                // the rollback record unchanged.
                                GetChannel().set_FixAllNozzles(OID, value);
                                RollbackManager.Set(_fieldFixAllNozzles, ProxyArchTypes.PropertyId.Setup_FixAllNozzles, this);
                                _fieldFixAllNozzles = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:bool FixAllNozzles: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}
		
		/// <summary>
		/// Returns the Comments collection
		/// </summary>
		[Documentation("Returns the Comments collection")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
		[CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
		public ProxyArchCollections.DictionaryProxy<int, string> Comments {
			// Returns the live comments dictionary. Local adds, removes and clears go straight to
			// the service through the handlers wired up in LoadData.
			get { return _fieldComments; }
		}
		
		/// <summary>
		/// Enables and disables the whispering of pcb barcodes at the line.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Enables and disables the whispering of pcb barcodes at the line.")]
		[Model(true)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool WhisperPCBBarcodes {
			get { 
				return _fieldWhisperPCBBarcodes; }
			set {
				// Same write pattern as FixAllNozzles: compare, send to the service, record the
				// old value for Undo, then update the field.
				if (_fieldWhisperPCBBarcodes.Equals(value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_WhisperPCBBarcodes(OID, value);
                                RollbackManager.Set(_fieldWhisperPCBBarcodes, ProxyArchTypes.PropertyId.Setup_WhisperPCBBarcodes, this);
                                _fieldWhisperPCBBarcodes = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:bool WhisperPCBBarcodes: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}
		
		/// <summary>
		/// Determines the mode of whispering barcodes.
		/// </summary>
		[DefaultValue(Business.Types.WhisperDownTheLineModeBarcodes.Disabled)]
		[Documentation("Determines the mode of whispering barcodes.")]
		[Model(true)]
		public Business.Types.WhisperDownTheLineModeBarcodes WhisperDownTheLineModeBarcodes {
			get { 
				return _fieldWhisperDownTheLineModeBarcodes; }
			set {
				// The cast of value to its own enum type does nothing; the comparison is a plain
				// enum equality check.
				if (_fieldWhisperDownTheLineModeBarcodes.Equals((Business.Types.WhisperDownTheLineModeBarcodes)value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The enum is sent as an int, matching how LoadData reads the
                                // value back as WhisperDownTheLineModeBarcodes_Int.
                                GetChannel().set_WhisperDownTheLineModeBarcodes_Int(OID, (int)value);
                                RollbackManager.Set(_fieldWhisperDownTheLineModeBarcodes, ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineModeBarcodes, this);
                                _fieldWhisperDownTheLineModeBarcodes = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:ProxyBizTypes.WhisperDownTheLineModeBarcodes WhisperDownTheLineModeBarcodes: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}
		
		/// <summary>
		/// Enables the control of panel production by an external system.
		/// </summary>
		[DefaultValue(false)]
		[Documentation("Enables the control of panel production by an external system.")]
		[Model(true)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool ExternalVirtualInkspotHandling {
			get { 
				return _fieldExternalVirtualInkspotHandling; }
			set {
				// An unchanged value is skipped. A changed one follows the usual order of remote
				// set, rollback record, then local field.
				if (_fieldExternalVirtualInkspotHandling.Equals(value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_ExternalVirtualInkspotHandling(OID, value);
                                RollbackManager.Set(_fieldExternalVirtualInkspotHandling, ProxyArchTypes.PropertyId.Setup_ExternalVirtualInkspotHandling, this);
                                _fieldExternalVirtualInkspotHandling = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:bool ExternalVirtualInkspotHandling: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}
		
		/// <summary>
		/// Collection which contains references to external documents.
		/// </summary>
		[Documentation("Collection which contains references to external documents.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
		public ProxyArchCollections.ListProxy<ProxyBiz.ExternalLink> ExternalLinks {
			// Returns the live link list. Adds, removes, clears, swaps and moves made through it
			// are each forwarded to the service.
			get { return _fieldExternalLinks; }
		}
		
		/// <summary>
		/// Specifies if and how a SIPLACE Pro setup is reused. The setup can exists as permanent pre assembled setup or it can be, when used repeatedly, assembled each time (the material is not permanently used).
		/// </summary>
		[DefaultValue(Business.Types.SetupReuseConcept.Undefined)]
		[Documentation("Specifies if and how a SIPLACE Pro setup is reused. The setup can exists as permanent pre assembled setup or it can be, when used repeatedly, assembled each time (the material is not permanently used).")]
		[Model(true)]
		public Business.Types.SetupReuseConcept ReuseConcept {
			get { 
				return _fieldReuseConcept; }
			set {
				// The same compare-then-write pattern, with the enum sent as an int so it matches
				// ReuseConcept_Int in the loaded data.
				if (_fieldReuseConcept.Equals((Business.Types.SetupReuseConcept)value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().set_ReuseConcept_Int(OID, (int)value);
                                RollbackManager.Set(_fieldReuseConcept, ProxyArchTypes.PropertyId.Setup_ReuseConcept, this);
                                _fieldReuseConcept = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:ProxyBizTypes.SetupReuseConcept ReuseConcept: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}
		
		/// <summary>
		/// Returns a static string Array of the Station Names in this Setup
		/// </summary>
		[Documentation("Returns a static string Array of the Station Names in this Setup")]
		[Model(false)]
		public ArrayList StationNameList {
			get { 
				// This name list is not cached. Each read is a remote call, and null comes back if
				// no attempt succeeds.
				ArrayList _returnValue = null;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // The service result is cast to ArrayList. A result that is not an
                            // ArrayList would throw InvalidCastException, which the general catch
                            // logs and rethrows.
                            _returnValue = (System.Collections.ArrayList)GetChannel().get_StationNameList(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:System.Collections.ArrayList StationNameList: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		/// <summary>
		/// Returns a static string Array of the Location Names in this Setup
		/// </summary>
		[Documentation("Returns a static string Array of the Location Names in this Setup")]
		[Model(false)]
		public ArrayList LocationNameList {
			get { 
				ArrayList _returnValue = null;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            // Like StationNameList, each read asks the service again rather than
                            // building the list from the loaded StationSetups.
                            _returnValue = (System.Collections.ArrayList)GetChannel().get_LocationNameList(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:System.Collections.ArrayList LocationNameList: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public bool IsWDTLCapable {
			get { 
				// Read-only capability flag queried live from the service. It returns false both
				// when the service says false and when no attempt succeeded.
				bool _returnValue = false;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Boolean)GetChannel().get_IsWDTLCapable(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:bool IsWDTLCapable: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public bool IsMixed705 {
			get { 
				// Same live-query pattern. A false result does not show whether the service
				// answered or the retries ran out.
				bool _returnValue = false;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Boolean)GetChannel().get_IsMixed705(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:bool IsMixed705: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public int TotalAvailablePlacingAreas {
			get { 
				// Reads the count from the service on each access and returns 0 if no attempt
				// succeeded.
				int _returnValue = 0;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Int32)GetChannel().get_TotalAvailablePlacingAreas(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:int TotalAvailablePlacingAreas: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public bool IsPCBBarcodeWDTLCapable {
			get { 
				// A live query with false as the fallback. Nothing is stored in a field, so
				// notifications never update this value.
				bool _returnValue = false;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Boolean)GetChannel().get_IsPCBBarcodeWDTLCapable(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:bool IsPCBBarcodeWDTLCapable: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public bool SupportsAlternativeComponents {
			get { 
				// A live query like the other capability flags: not cached, false if the retries
				// run out.
				bool _returnValue = false;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Boolean)GetChannel().get_SupportsAlternativeComponents(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:bool SupportsAlternativeComponents: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		[Model(false)]
		public bool DoesAnyStationSupportSPS {
			get { 
				// Asked of the service on every read, not worked out from the local StationSetups.
				// It returns false if no call succeeds.
				bool _returnValue = false;
				int retryCount = 0;
				while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                        }
                        else
                        {
                            _returnValue = (System.Boolean)GetChannel().get_DoesAnyStationSupportSPS(OID);
                            SessionInstance.IsServiceAlive = true;
                	        break;
                        }
					}
	                catch (CommunicationException comEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
	                }
	                catch (SocketException sockEx)
	                {
	                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
	                }
                    catch (Exception ex)
					{
						Logger.DoLog("Setup:bool DoesAnyStationSupportSPS: Got exception!",
							Logger.LogLevel.Error, ex);
						throw;
					}
				}
			
			return _returnValue;}
		}
		
		/// <summary>
		/// (line control needs it to fulfill the interface ILineControl2 to the station).Today's whispering down the line transfers info. such as bad marks on individual circuits from one mchine to the subsequent machine. This means that the info. to be transferred has to come from the previous machine.With the new development such as the bad mark sensor, it is no longer necessary for the 1st placement machine to read all bad marks. The optimizer has to consider where the bad mark information will be read and use that info. for balancing a line.
		/// </summary>
		[DefaultValue(Business.Types.WhisperDownTheLineMode.Disabled)]
		[Documentation("(line control needs it to fulfill the interface ILineControl2 to the station).Today's whispering down the line transfers info. such as bad marks on individual circuits from one mchine to the subsequent machine. This means that the info. to be transferred has to come from the previous machine.With the new development such as the bad mark sensor, it is no longer necessary for the 1st placement machine to read all bad marks. The optimizer has to consider where the bad mark information will be read and use that info. for balancing a line.")]
		[Model(true)]
		public Business.Types.WhisperDownTheLineMode WhisperDownTheLineMode {
			get { 
				return _fieldWhisperDownTheLineMode; }
			set {
				// The same enum compare-then-write pattern as ReuseConcept, including the
				// RollbackManager entry that Undo relies on.
				if (_fieldWhisperDownTheLineMode.Equals((Business.Types.WhisperDownTheLineMode)value) == false) {
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
                    
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // Sent as an int, matching WhisperDownTheLineMode_Int in the
                                // loaded data and the enum cast in update notifications.
                                GetChannel().set_WhisperDownTheLineMode_Int(OID, (int)value);
                                RollbackManager.Set(_fieldWhisperDownTheLineMode, ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineMode, this);
                                _fieldWhisperDownTheLineMode = value;
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
                        catch (CommunicationException comEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
                        }
                        catch (SocketException sockEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
                        }
                        catch (Exception ex)
						{
							Logger.DoLog("Setup:ProxyBizTypes.WhisperDownTheLineMode WhisperDownTheLineMode: Got exception!",
								Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Making the transaction complete 
					_transactionScope.Commit();
                }	
			
			}}
		}

		
		
		#endregion
		
		#region Methods
		
		#region AssignLine
		// Method start
		public bool AssignLine(Business.Objects.Line pLine) {
			// The outer try catches everything. Exceptions other than communication or socket
			// errors are not caught inside the loop, so they leave the using block without Commit
			// and are logged and rethrown here.
			try
			{
				Nullable<int> local_pLine = null;
                // A null pLine is sent as a null OID, so the service receives a call with no line.
                if (pLine != null) local_pLine = pLine.OID;
				bool tempVariable__Line = false;
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The bool result of the service call is kept and returned after
                                // the business rule has run.
                                tempVariable__Line = GetChannel().AssignLine(OID, local_pLine);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_transactionScope.Commit();
                    bool retValLocal = tempVariable__Line;
					// The business rule runs after Commit and stores pLine in _fieldLine. If the
					// retries ran out, it still runs, with false as the result and pLine stored
					// locally.
					retValLocal = OnAssignLineBusinessRuleCheck(retValLocal, (Business.Objects.Line) pLine);
					return retValLocal;
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.AssignLine(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region GetTableFromFeeder
		// Method start
		public bool GetTableFromFeeder(ProxyBizInterfaces.IFeeder pFeeder, out ProxyBiz.Table ppTable) {
			try
			{
				// pFeeder must be non-null and derive from ObjectBase, because its OID is read
				// through that cast. A feeder that fails either test throws before any transaction
				// starts.
				Nullable<int> local_pFeeder = ((ProxyArch.BaseClasses.ObjectBase)pFeeder).OID;
                DataTypesBiz.Table data_ppTable = null;
				ppTable = null;
                
				bool retVal = false;
				bool tempVariable__Setup = false;
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The table arrives as data through the ref parameter, together
                                // with the bool result. Both are set only when this call succeeds.
                                tempVariable__Setup = GetChannel().GetTableFromFeeder(OID, local_pFeeder, ref data_ppTable);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					ppTable = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateServer<DataTypesBiz.Table, ProxyBiz.Table>(SessionInstance, data_ppTable);
                    // ppTable was already set from data_ppTable just above. If no attempt
                    // succeeded, data_ppTable is still null and the returned flag stays false.
                    retVal = tempVariable__Setup;
					_transactionScope.Commit();
                    return retVal;
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.GetTableFromFeeder(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region SetAllFixed
		// Method start
		public void SetAllFixed(bool bSetFeedersFixed, bool bSetComponentsFixed) {
			try
			{
				// The flags are copied to locals and sent unchanged. The business rule afterwards
				// receives the original parameters, which have the same values.
				System.Boolean local_bSetFeedersFixed = bSetFeedersFixed;
				System.Boolean local_bSetComponentsFixed = bSetComponentsFixed;
				
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().SetAllFixed(OID, local_bSetFeedersFixed, local_bSetComponentsFixed);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_transactionScope.Commit();
                    // Runs only after the transaction has committed, so the rule reloads state
                    // that already includes the fixing done on the server.
                    OnSetAllFixedBusinessRuleCheck(bSetFeedersFixed, bSetComponentsFixed);
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.SetAllFixed(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region SetAllUnFixed
		// Method start
		public void SetAllUnFixed(bool bSetFeedersUnFixed, bool bSetComponentsUnFixed) {
			try
			{
				// Mirror of SetAllFixed, with the same transaction and retry structure: the two
				// flags go to SetAllUnFixed.
				System.Boolean local_bSetFeedersUnFixed = bSetFeedersUnFixed;
				System.Boolean local_bSetComponentsUnFixed = bSetComponentsUnFixed;
				
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().SetAllUnFixed(OID, local_bSetFeedersUnFixed, local_bSetComponentsUnFixed);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_transactionScope.Commit();
                    // The unfix business rule likewise runs only after Commit, and only triggers
                    // BusinessRuleReload.
                    OnSetAllUnFixedBusinessRuleCheck(bSetFeedersUnFixed, bSetComponentsUnFixed);
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.SetAllUnFixed(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region GetLocationNumberForStation
		// Method start
		public int GetLocationNumberForStation(ProxyBiz.StationInLine pStationInLine, ProxyBiz.StationLocation pStationLocation, int lTrackNumber) {
			try
			{
				// Null StationInLine or StationLocation arguments are sent as null OIDs, and the
				// track number is passed unchanged. The method returns 0 if no attempt succeeds.
				Nullable<int> local_pStationInLine = null;
                if (pStationInLine != null) local_pStationInLine = pStationInLine.OID;
                Nullable<int> local_pStationLocation = null;
                if (pStationLocation != null) local_pStationLocation = pStationLocation.OID;
                System.Int32 local_lTrackNumber = lTrackNumber;
				int retVal = 0;
				System.Int32 tempVariable__Setup = 0;
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                // The location number is worked out entirely on the service; this
                                // proxy only passes the OIDs and the track number through.
                                tempVariable__Setup = GetChannel().GetLocationNumberForStation(OID, local_pStationInLine, local_pStationLocation, local_lTrackNumber);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					retVal = tempVariable__Setup;
					_transactionScope.Commit();
                    return retVal;
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.GetLocationNumberForStation(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region DeleteUnusedChildTables
		// Method start
		public void DeleteUnusedChildTables() {
			try
			{
				
                // Asks the service to delete child tables it regards as unused. Local collections
                // are not reloaded here, so they catch up only through notifications or a later
                // load.
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().DeleteUnusedChildTables(OID);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_transactionScope.Commit();
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.DeleteUnusedChildTables(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region GetAbbreviatedLocationString
		// Method start
		public string GetAbbreviatedLocationString(ProxyBiz.StationSetup stationSetup, ProxyBiz.Location location) {
			try
			{
				// Null arguments become null OIDs. The string is built on the service and is null
				// if every attempt fails.
				Nullable<int> local_stationSetup = null;
                if (stationSetup != null) local_stationSetup = stationSetup.OID;
                Nullable<int> local_location = null;
                if (location != null) local_location = location.OID;
                
				System.String _returnValue = null;
				System.String tempVariable__Setup = null;
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                tempVariable__Setup = GetChannel().GetAbbreviatedLocationString(OID, local_stationSetup, local_location);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_returnValue = tempVariable__Setup;
					_transactionScope.Commit();
                	return _returnValue;
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.GetAbbreviatedLocationString(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region SynchronizeMTCMultipleTraysPerLevel
		// Method start
		public void SynchronizeMTCMultipleTraysPerLevel(bool bActive) {
			try
			{
				// Sends the flag in a committed transaction, then runs the business rule that
				// reloads related state.
				System.Boolean local_bActive = bActive;
				
                using (ProxyArch.Objects.TransactionScope _transactionScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
                {
												
					int retryCount = 0;
					while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            }
                            else
                            {
                                GetChannel().SynchronizeMTCMultipleTraysPerLevel(OID, local_bActive);
                                
                                SessionInstance.IsServiceAlive = true;
                    	        break;
                            }
						}
						catch (CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, comEx, SessionInstance);
						}
						catch (SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryCount, sockEx, SessionInstance);
						}
					}
                    // Making the transaction complete 
					_transactionScope.Commit();
                    // As with the other state-changing methods, BusinessRuleReload runs only after
                    // the transaction has completed.
                    OnSynchronizeMTCMultipleTraysPerLevelBusinessRuleCheck(bActive);
				}
			}
			catch(Exception ex) {
				Logger.DoLog("Setup.SynchronizeMTCMultipleTraysPerLevel(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		// Method end
		#endregion
		#region GetChannel
		private ServiceTypesBiz.ISetup GetChannel() {
			// Every call fetches the channel from SessionManager by the contract name for this
			// object's session. This class keeps no channel reference of its own.
			return
                SessionManager.GetChannel<CommunicationBiz.ISetup>("ISetup", SessionInstance);
		}
		
		/// <summary>
		/// Exposes the same session-bound channel through IProxy, so generic code can reach this
		/// object's service contract.
		/// </summary>
		object ProxyArchInterfaces.IProxy.GetProxy() {
			return GetChannel();
		}
		#endregion
		#endregion

		#region Notification Helper
		
        /// <summary>
        /// Processes CreateSubObject notifications.
        /// </summary>
        /// <param name="notificationCreate">The notification with the create information.</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
            // Routes a sub-object creation to the collection that owns the association. This
            // requires LoadData to have created all three collections, since they are used without
            // null checks.
            switch ((ProxyArchTypes.AssociationId)notificationCreate.AID_Int) {
                case ProxyArchTypes.AssociationId.Setup_m_spStationSetups:
                    _fieldStationSetups.ProcessCreateNotification(notificationCreate);
                    break;

                case ProxyArchTypes.AssociationId.Setup_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;

                case ProxyArchTypes.AssociationId.Setup_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;

                // Association ids outside this class's three collections go to the custom hook, so
                // extensions can handle their own sub-objects.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
            
        }

        /// <summary>
        /// Processes DeleteSubObject notifications.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The OID of the object which was deleted.</param>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The collections are asked in turn: StationSetups, then Comments, then ExternalLinks.
            // The first one that reports handling the OID ends the search with true.
            if (_fieldStationSetups.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                return true;
            
           // If no collection owns the deleted OID, the custom hook decides the result.
           return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Processes UpdateSubObject notifications.
        /// </summary>
        /// <param name="notificationUpdate">The notification with the update information.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // One notification can carry several property changes. Each packet is applied on its
            // own, with its own version.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                switch ((ProxyArchTypes.PropertyId)packet.PropertyId_Int)
                {
                    case ProxyArchTypes.PropertyId.Setup_LineRef:
                        // Line updates change the coupler's OID and the cached proxy together.
                        // NewValue must box an int, because (int) here is an unboxing cast.
                        SetVersionAndUpdateReference<Business.Objects.Line> (ProxyArchTypes.PropertyId.Setup_LineRef, version, ref _fieldLine, _fieldLineId, (int)packet.NewValue);
                        break;

                    case ProxyArchTypes.PropertyId.Setup_FixAllNozzles: 
                        // The bool cases need NewValue to box a bool, since unboxing requires the
                        // exact type. The enum cases below accept a boxed value of the enum's
                        // underlying type.
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_FixAllNozzles, version, ref _fieldFixAllNozzles, (bool)packet.NewValue); 
                        break;

                    case ProxyArchTypes.PropertyId.Setup_WhisperPCBBarcodes: 
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_WhisperPCBBarcodes, version, ref _fieldWhisperPCBBarcodes, (bool)packet.NewValue); 
                        break;

                    case ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineModeBarcodes: 
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineModeBarcodes, version, ref _fieldWhisperDownTheLineModeBarcodes, (Business.Types.WhisperDownTheLineModeBarcodes)packet.NewValue); 
                        break;

                    case ProxyArchTypes.PropertyId.Setup_ExternalVirtualInkspotHandling: 
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_ExternalVirtualInkspotHandling, version, ref _fieldExternalVirtualInkspotHandling, (bool)packet.NewValue); 
                        break;

                    case ProxyArchTypes.PropertyId.Setup_ReuseConcept: 
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_ReuseConcept, version, ref _fieldReuseConcept, (Business.Types.SetupReuseConcept)packet.NewValue); 
                        break;

                    case ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineMode: 
                        SetVersionAndUpdate(ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineMode, version, ref _fieldWhisperDownTheLineMode, (Business.Types.WhisperDownTheLineMode)packet.NewValue); 
                        break;

                    // Unknown property ids are passed to the custom hook one packet at a time
                    // rather than discarded.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
		#endregion
		#region IDeserializationCallback
		/// <summary>
		/// After deserialization, the proxy is attached to the session that is marked as
		/// initializing for deserialization, before anything else runs.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
			this.SetSessionInstance(ProxyArchObjects.Session.InitializingSessionForDeserialization);
			if ((this._session != null) 
			    && this.IsResourceObject )
			{
				// Only resource objects are put back into the session's static cache. Other
				// deserialized instances are not registered here.
				this._session.ObjectCache.AddStaticObject(OID,this);
			}
			// Parent links are restored last, after the session and cache registration are in
			// place.
			SetParentsAfterDeserialization();
		}
		#endregion
		
		#region FindObject
		/// <summary>
		/// A public wrapper around InternalFindObject that adds logging. The debug-level start
		/// message is written only when debug logging is enabled.
		/// </summary>
		public override ProxyArchInterfaces.IObject FindObject(int nOid) {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
			}
			ProxyArchInterfaces.IObject resultObject = null;
			try {
				resultObject = InternalFindObject(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				// The finally block also runs after an exception, when resultObject is still null.
				// A failed search therefore logs the error and then "did not find Object" before
				// the exception continues.
				if (resultObject != null) {
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, resultObject.GetType().Name, this.ToString());
				}
				else {
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
				}
			}
			return resultObject;
		}
		#endregion

		#region FindObjectDeep
		/// <summary>
		/// A wrapper around InternalFindObjectDeep with the same logging. The deep search may
		/// resolve the line proxy as a side effect.
		/// </summary>
		public override ProxyArchInterfaces.IObject FindObjectDeep(int nOid) {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
			}
			ProxyArchInterfaces.IObject resultObject = null;
			try {
				resultObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (resultObject != null) {
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, resultObject.GetType().Name, this.ToString());
				}
				else {
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
				}
			}
			return resultObject;
		}
		#endregion

		#region GetChildServerObjects
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects) {
			// The null check comes before the try, so the ArgumentNullException is not logged as a
			// failure and the finally block never reads Count on a null dictionary.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
			}
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				// The logged count is the size of the whole dictionary, including entries that
				// were there before the call, not just those added here.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
			}
		}
		#endregion

		#region GetChildSubObjects
		/// <summary>
		/// A null list is rejected up front. Otherwise the work is delegated and any failure is
		/// logged and rethrown.
		/// </summary>
		public override void GetChildSubObjects(List<ProxyArchInterfaces.IObject> childObjects) {
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			
			try {
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		/// <summary>
		/// A wrapper around InternalFindServerObject that logs start, result and failures in the
		/// same way as FindObject.
		/// </summary>
		public override ProxyArchInterfaces.IObject FindServerObject(int nServerObjectId) {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
			}
			ProxyArchInterfaces.IObject resultObject = null;
			try {
				resultObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (resultObject != null) {
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, resultObject.GetType().Name, this.ToString());
				}
				else {
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
				}
			}
			return resultObject;
		}
		#endregion

		#region IsReferencedInHierarchy
		/// <summary>
		/// A wrapper around InternalIsReferencedInHierarchy. The finally block logs the result even
		/// when the search threw, in which case false is logged.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid) {
			bool result = false;
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
			}
			try {
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.ToString());
			}
			return result;
		}
		#endregion
		#region Undo

        /// <summary>
        /// Undo swaps values: the stored value is written into the field, and the field's previous
        /// value goes back into the operation. Applying the same operation again therefore reverses
        /// the undo.
        /// </summary>
        void ProxyArchInterfaces.IUndo.Undo(ProxyArchRollback.UndoOperation operation)
        {
            // Only the first entry of the operation is used. It is read as an UndoProperty, whose
            // Id selects the field and whose Value holds the value to restore.
            ProxyArchRollback.UndoProperty undoOperation = operation[0] as ProxyArchRollback.UndoProperty;
            ProxyArchTypes.PropertyId propId = undoOperation.Id;
            
			object value = undoOperation.Value;

            switch (propId)
            {
                    case ProxyArchTypes.PropertyId.Setup_FixAllNozzles: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldFixAllNozzles.ToString() + "] Orig Value = [" + value + "].", "Undo"); 
						// Example: with FixAllNozzles now true and the recorded value false, the
						// field becomes false and the operation's value becomes true.
						object temp_FixAllNozzles = _fieldFixAllNozzles;
						_fieldFixAllNozzles = (bool)value;
						value = temp_FixAllNozzles;
						break; 

                    case ProxyArchTypes.PropertyId.Setup_WhisperPCBBarcodes: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWhisperPCBBarcodes.ToString() + "] Orig Value = [" + value + "].", "Undo"); 
						object temp_WhisperPCBBarcodes = _fieldWhisperPCBBarcodes;
						_fieldWhisperPCBBarcodes = (bool)value;
						value = temp_WhisperPCBBarcodes;
						break; 

                    case ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineModeBarcodes: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWhisperDownTheLineModeBarcodes + "] Orig Value = [" + value + "].", "Undo"); 
						object temp_WhisperDownTheLineModeBarcodes = _fieldWhisperDownTheLineModeBarcodes;
						_fieldWhisperDownTheLineModeBarcodes = (Business.Types.WhisperDownTheLineModeBarcodes)value;
						value = temp_WhisperDownTheLineModeBarcodes;
						break; 

                    case ProxyArchTypes.PropertyId.Setup_ExternalVirtualInkspotHandling: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldExternalVirtualInkspotHandling.ToString() + "] Orig Value = [" + value + "].", "Undo"); 
						object temp_ExternalVirtualInkspotHandling = _fieldExternalVirtualInkspotHandling;
						_fieldExternalVirtualInkspotHandling = (bool)value;
						value = temp_ExternalVirtualInkspotHandling;
						break; 

                    case ProxyArchTypes.PropertyId.Setup_ReuseConcept: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldReuseConcept + "] Orig Value = [" + value + "].", "Undo"); 
						object temp_ReuseConcept = _fieldReuseConcept;
						_fieldReuseConcept = (Business.Types.SetupReuseConcept)value;
						value = temp_ReuseConcept;
						break; 

                    case ProxyArchTypes.PropertyId.Setup_WhisperDownTheLineMode: 
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldWhisperDownTheLineMode + "] Orig Value = [" + value + "].", "Undo"); 
						object temp_WhisperDownTheLineMode = _fieldWhisperDownTheLineMode;
						_fieldWhisperDownTheLineMode = (Business.Types.WhisperDownTheLineMode)value;
						value = temp_WhisperDownTheLineMode;
						break; 

                    // Property ids not handled here go to the custom hook. Whatever the hook
                    // returns is stored back as the value for the next swap.
                    default: 
						value = OnCustomUndo(propId, value);
						break; 
            }
            //Set the previous value into the undo operation so that it can be rolled back on the transaction scope.
            undoOperation.Value = value;
        }
		#endregion
		
		#region Internal Get Methods
		/// <summary>
		/// Checks only this object and its sub-objects through InternalFindSubObject. Unlike the
		/// deep search, it does not look into the line.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindObject(int nOid) {
			try {
				if (this.OID == nOid) return this;

				else
					return InternalFindSubObject(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Searches this object, then the line, StationSetups, Comments and ExternalLinks in that
		/// order, then the custom hook. The first match is returned.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindObjectDeep(int nOid) {
			try {
				ProxyArchInterfaces.IObject result = null;
			
				if (this.OID == nOid) return this;
				
				// An unresolved line is resolved from the coupler so the deep search can go into
				// it. This creates the Line proxy as a side effect.
				if (_fieldLine == null && _fieldLineId.IsLoaded) {
					_fieldLine = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Line>(SessionInstance, _fieldLineId);
				}
				if (_fieldLine != null) {
					// Each child is searched deeply first, and only then compared by its own OID.
					// A match inside the child wins over the child itself.
					result = ((ProxyArchInterfaces.InternalIObject)_fieldLine).InternalFindObjectDeep(nOid);
					if (result != null) return result;
					if (_fieldLine.OID == nOid) return _fieldLine;
				}
				if (_fieldStationSetups != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldStationSetups).InternalFindObjectDeep(nOid);
					if (result != null) return result;
					if (_fieldStationSetups.OID == nOid) return _fieldStationSetups;
				}
				if (_fieldComments != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
					if (result != null) return result;
					if (_fieldComments.OID == nOid) return _fieldComments;
				}
				if (_fieldExternalLinks != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
					if (result != null) return result;
					if (_fieldExternalLinks.OID == nOid) return _fieldExternalLinks;
				}
				// Returns whatever the custom hook finds, which may be null when nothing in the
				// hierarchy matches.
				result = OnInternalFindObjectDeep(nOid);
				return result;
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Finds server objects, meaning separately stored objects, among this object's references.
		/// The search does not go deep into the line.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindServerObject(int nServerObjectId) {
			try {
				ProxyArchInterfaces.IObject result = null;
				if (this.OID == nServerObjectId) return this;

				// The line is matched by the coupler's OID before any proxy exists, and it is
				// resolved only when it actually matches.
				if (_fieldLineId.IsLoaded && _fieldLineId.OID == nServerObjectId) {
					if (_fieldLine == null) {
						_fieldLine = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Line>(SessionInstance, _fieldLineId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldLine.ObjectType);
					return _fieldLine;
				}
				// The collections are then asked in turn, and the first non-null result is
				// returned.
				if (_fieldStationSetups != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldStationSetups).InternalFindServerObject(nServerObjectId);
					if (result != null) return result;
				}
				if (_fieldComments != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
					if (result != null) return result;
				}
				if (_fieldExternalLinks != null) {
					result = ((ProxyArchInterfaces.InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
					if (result != null) return result;
				}
				result = OnInternalFindServerObject(nServerObjectId);
				return result;
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Collects the server objects reachable from this setup into dictServerObjects, together
		/// with the depth at which each was found.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects) {
			try {
				// The level is raised before any child is recorded, so children sit one below the
				// caller. A call with 0 records the line at 1.
				nHierarchyLevel++;
				// When bOnlyIncludeLoaded is false, the line is forced to resolve from its coupler
				// so it can be included. When it is true, only an already resolved line is
				// considered.
				if (!bOnlyIncludeLoaded) {
					if (_fieldLine == null && _fieldLineId.IsLoaded) {
						_fieldLine = ProxyArchObjects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.Line>(SessionInstance, _fieldLineId);
					}
				}
				// ContainsKey stops Dictionary.Add from throwing for a line reached twice, but the
				// recursion into the line still runs on each visit.
				if (_fieldLine != null && _fieldLine.IsServerObject) {
					if (!dictServerObjects.ContainsKey(_fieldLine)) {
						dictServerObjects.Add(_fieldLine, nHierarchyLevel);
					}
					((ProxyArchInterfaces.InternalIObject)_fieldLine).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// Resource collections are skipped, so only this object's own collections add
				// their server objects.
				if (_fieldStationSetups != null && !((ProxyArchInterfaces.IObject)_fieldStationSetups).IsResourceObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldStationSetups).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldComments != null && !((ProxyArchInterfaces.IObject)_fieldComments).IsResourceObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldExternalLinks != null && !((ProxyArchInterfaces.IObject)_fieldExternalLinks).IsResourceObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Collects sub-objects only from collections that are neither resource objects nor named
		/// objects, then lets the custom hook add more.
		/// </summary>
		public override void InternalGetChildSubObjects(List<ProxyArchInterfaces.IObject> childObjects) {
			try {
				if (_fieldStationSetups != null && !((ProxyArchInterfaces.IObject)_fieldStationSetups).IsResourceObject && !((ProxyArchInterfaces.IObject)_fieldStationSetups).IsNamedObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldStationSetups).InternalGetChildSubObjects(childObjects);
				}
				if (_fieldComments != null && !((ProxyArchInterfaces.IObject)_fieldComments).IsResourceObject && !((ProxyArchInterfaces.IObject)_fieldComments).IsNamedObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
				}
				if (_fieldExternalLinks != null && !((ProxyArchInterfaces.IObject)_fieldExternalLinks).IsResourceObject && !((ProxyArchInterfaces.IObject)_fieldExternalLinks).IsNamedObject) {
					((ProxyArchInterfaces.InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true if nOid is this object, the line or a collection, or is referenced anywhere
		/// beneath them. Otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {
				if (this.OID == nOid) return true;
				// Only a line that is already resolved is searched; unlike InternalFindObjectDeep,
				// this method does not resolve the coupler. A line that has never been read is
				// therefore not searched.
				if (_fieldLine != null) {
					if (((ProxyArchInterfaces.InternalIObject)_fieldLine).InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldLine.OID == nOid) return true;
				}
				
				if (_fieldStationSetups != null) {
					if (((ProxyArchInterfaces.InternalIObject)_fieldStationSetups).InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldStationSetups.OID == nOid) return true;
				}
				
				if (_fieldComments != null) {
					if (((ProxyArchInterfaces.InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldComments.OID == nOid) return true;
				}
				
				if (_fieldExternalLinks != null) {
					if (((ProxyArchInterfaces.InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldExternalLinks.OID == nOid) return true;
				}
				
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("Setup.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		// Connector end
		#endregion
	}
}
