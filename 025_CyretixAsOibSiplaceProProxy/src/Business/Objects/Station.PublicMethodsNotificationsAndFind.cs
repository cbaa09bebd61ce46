/*
 * Station's remote operations and its reaction to server notifications. Six public methods (two
 * GetConfiguredType overloads, two DefaultTopologySupports overloads, GetOffset, SetOffset) each
 * open a TransactionScope on SessionInstance and call the IStation channel from GetChannel inside
 * a retry loop. The loop calls ReliableChannelHelper.ForceCheckAlive while the session is marked
 * dead and not initializing, and sends communication and socket errors to
 * ReliableChannelHelper.HandleCommunicationError. Notification handlers apply create, delete and
 * update messages to the cached fields and the comment and external-link collections. The
 * traversal overrides log around the matching Internal* helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// holds common station information
    /// </summary>
    public sealed partial class Station : ServerObjectBase, IDownloadableDevice, IRestrictionTargetBase, IProxy
    {

        #region Public Methods

        /// <summary>
        /// Get the configure type of machine of current station with the topology config and restrictions
        /// </summary>
        /// <param name="stc">the given topology config</param>
        /// <param name="sre">the given restriction</param>
        /// <returns>configure type</returns>
        public ConfigureType GetConfiguredType(StationTopologyConfiguration stc, StationRestrictionElements sre)
        {
            // The outer try only logs the failure with the method name and rethrows, so callers
            // still see the original exception after the scope has been disposed.
            try
            {
                // The enums travel over the channel as their underlying integers; a topology
                // config whose underlying value is 2 is sent as stcint = 2.
                int stcint = (int)stc;
                int sreint = (int)sre;
                // Undefined is overwritten after the loop in every path that reaches the return,
                // so it is only a placeholder for the declaration.
                ConfigureType configureType = ConfigureType.Undefined;

                // Holds the raw integer reply. If the loop ends without a successful call and
                // neither helper throws, this stays 0 and that value is cast to ConfigureType and
                // returned.
                int configureTypetmp = 0;
                // The scope is tied to the shared session. Commit is called only when the loop
                // exits normally, so an exception from the channel helpers leaves the scope
                // disposed without a commit.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // The counter starts at zero for each call and is passed by ref to the
                    // helpers. The helpers decide how far each failure or liveness check advances
                    // it.
                    int retryNumber = 0;
                    // The loop leaves either through the break after a successful call or when the
                    // helpers have pushed retryNumber up to MaxNumberOfRetryAttempts; with a limit
                    // of 3, three counted failures end it.
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // While the session is flagged dead and not initializing, no remote
                            // call is attempted; the loop only asks the helper to probe the
                            // service. During initialization the call is attempted even when the
                            // service is flagged dead.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // The channel is fetched again on every attempt, so a channel the
                                // session manager has replaced after an error is picked up on the
                                // next pass.
                                configureTypetmp = GetChannel().GetConfiguredType_Int(OID, stcint, sreint);
                                // A successful reply marks the whole session as alive again, which
                                // lets other methods on this session skip the liveness probe.
                                SessionInstance.IsServiceAlive = true;
                                // The break leaves the retry loop right after the first successful
                                // reply, so the remote call is never repeated.
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            // WCF communication failures and raw socket failures go through the
                            // same helper, which updates retryNumber and the session's state. Any
                            // other exception type escapes the loop and reaches the outer catch.
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    // The integer is cast to the enum without a range check, so a reply that
                    // matches no named member still comes back as that numeric enum value.
                    configureType = (ConfigureType)configureTypetmp;
                    scope.Commit();
                }
                return configureType;
            }
            catch (Exception e)
            {
                // The message names the channel operation rather than this method; the bare throw
                // keeps the original stack trace.
                Logger.DoLog("Station.GetConfiguredType_Int(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// Get the configure type of machine of current station with the topology config and restrictions
        /// </summary>
        /// <param name="stc">the given topology config</param>
        /// <param name="sre1">the given restriction</param>
        /// <param name="sre2">the second given restriction</param>
        /// <returns>configure type</returns>
        public ConfigureType GetConfiguredType(StationTopologyConfiguration stc, StationRestrictionElements sre1, StationRestrictionElements sre2)
        {
            // Same retry and transaction pattern as the two-argument overload, but two
            // restrictions are sent together to the GetConfiguredType2_Int operation.
            try
            {
                int stcint = (int)stc;
                int sreint1 = (int)sre1;
                int sreint2 = (int)sre2;
                ConfigureType configureType = ConfigureType.Undefined;

                int configureTypetmp = 0;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryNumber = 0;
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // Both restrictions are passed in the order given, as sreint1 then
                                // sreint2.
                                configureTypetmp = GetChannel().GetConfiguredType2_Int(OID, stcint, sreint1, sreint2);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    // As in the single-restriction overload, an exhausted loop leaves
                    // configureTypetmp at 0 before this cast.
                    configureType = (ConfigureType)configureTypetmp;
                    scope.Commit();
                }
                return configureType;
            }
            catch (Exception e)
            {
                Logger.DoLog("Station.GetConfiguredType2_Int(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Returns a value indicating if the default topology can support the specified restriction combined
        /// with the given topology config.
        /// </summary>
        /// <param name="sre">the given restriction</param>
        /// <param name="configureType">the given topology config</param>
        /// <returns>if the specified restriction can be  combined with the given topology configs</returns>
        public bool DefaultTopologySupports(StationRestrictionElements sre, ConfigureType configureType)
        {
            // Asks the server whether the default topology accepts the restriction with the
            // configure type, using the same session retry loop as the other remote methods.
            try
            {
                int sreint = (int)sre;
                int configureType_int = (int)configureType;
                bool boolReturn = false;

                // Starts as false, so an exhausted loop that does not throw returns false, the
                // same value as a "not supported" reply.
                bool boolReturntmp = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryNumber = 0;
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // Argument order here is restriction first, configure type second,
                                // the reverse of the GetConfiguredType overloads.
                                boolReturntmp = GetChannel().DefaultTopologySupports_Int(OID, sreint, configureType_int);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    boolReturn = boolReturntmp;
                    // The commit happens even when the loop ran out of attempts without a reply,
                    // because nothing between the loop and this line checks for success.
                    scope.Commit();
                }
                return boolReturn;
            }
            catch (Exception e)
            {
                Logger.DoLog("Station.DefaultTopologySupports_Int(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Returns a value indicating if the default topology can support the specified restriction combined
        /// with the given topology config.
        /// </summary>
        /// <param name="sre1">the given restriction</param>
        /// <param name="sre2">another given restriction</param>
        /// <param name="configureType">the given topology config</param>
        /// <returns>if the specified restriction can be  combined with the given topology configs</returns>
        public bool DefaultTopologySupports(StationRestrictionElements sre1, StationRestrictionElements sre2, ConfigureType configureType)
        {
            // Two-restriction form of the support check, forwarded to
            // DefaultTopologySupports2_Int; apart from the extra argument it follows the
            // one-restriction version step by step.
            try
            {
                int sreint1 = (int)sre1;
                int sreint2 = (int)sre2;
                int configureType_int = (int)configureType;
                bool boolReturn = false;

                bool boolReturntmp = false;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryNumber = 0;
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // The configure type comes last, after both restrictions, matching
                                // this method's own parameter order.
                                boolReturntmp = GetChannel().DefaultTopologySupports2_Int(OID, sreint1, sreint2, configureType_int);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    boolReturn = boolReturntmp;
                    scope.Commit();
                }
                return boolReturn;
            }
            catch (Exception e)
            {
                Logger.DoLog("Station.DefaultTopologySupports2_Int(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }



        /// <summary>
        /// Get the offset of station
        /// </summary>
        /// <param name="pdX">get the offset on X-axis</param>
        /// <param name="pdY">get the offset on Y-axis</param>
        /// <param name="pdZ">get the offset on Z-axis</param>
        public void GetOffset(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                // The channel writes into these locals rather than straight into pdX, pdY and pdZ.
                // The out parameters are filled only after the loop finishes.
                double pdX_double = 0;
                double pdY_double = 0;
                double pdZ_double = 0;

                // C# requires out parameters to be assigned before a normal return, and this early
                // zeroing guarantees that. It also means an exhausted loop that does not throw
                // returns 0, 0, 0.
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryNumber = 0;
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // The channel returns all three axes in one call. A failure
                                // partway through is retried as a whole, and the locals are read
                                // only after the loop.
                                GetChannel().GetOffset(OID, out pdX_double, out pdY_double, out pdZ_double);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    // This copy runs whether or not the loop succeeded, so the outputs are either
                    // the server values or the zeros from the declarations.
                    pdX = pdX_double;
                    pdY = pdY_double;
                    pdZ = pdZ_double;
                    scope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("Station.GetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Set the offset of station
        /// </summary>
        /// <param name="dX">the value of the offset on X-axis</param>
        /// <param name="dY">the value of the offset on Y-axis</param>
        /// <param name="dZ">the value of the offset on Z-axis</param>
        public void SetOffset(double dX, double dY, double dZ)
        {
            try
            {
                // The inputs are copied into locals before being sent. The originals go to the
                // business-rule hook further down.
                double dX_double = dX;
                double dY_double = dY;
                double dZ_double = dZ;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryNumber = 0;
                    while (retryNumber < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryNumber);
                            }
                            else
                            {
                                // One call sends all three axes together under this station's OID.
                                GetChannel().SetOffset(OID, dX_double, dY_double, dZ_double);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryNumber, sex, SessionInstance);
                        }
                    }
                    // The commit comes before the rule check, so the server-side change is
                    // committed by this scope before OnSetOffsetBusinessRuleCheck runs.
                    scope.Commit();
                }
                // Runs only after the transaction block completes without an exception, and
                // receives the caller's original values. An exception from the hook is logged and
                // rethrown like a channel failure, after the commit.
                OnSetOffsetBusinessRuleCheck(dX, dY, dZ);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Station.SetOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion

        #region IComponentBase Members

        /// <summary>
        /// Every remote call resolves the channel through SessionManager with the "IStation" key
        /// and this object's session, so all methods share whatever channel that manager hands out
        /// for the session.
        /// </summary>
        private IStation GetChannel()
        {
            return SessionManager.GetChannel<IStation>("IStation", SessionInstance);
        }

        #endregion

        #region IProxy Members

        /// <summary>
        /// Explicit interface implementation, so the raw channel is reachable only through an
        /// IProxy reference and not from the Station's public surface.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

		#region Notification handling
		
		/// <summary>
		/// Chooses the target of a create notification from its association id. Comments and
		/// external links go to their own collections; any other association is passed to the
		/// custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // AID_Int is cast to AssociationId without validation, so an unknown number simply
            // falls through to the default branch.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.Station_m_spComments:
                {
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                }
                case AssociationId.Station_m_spExternalLinks:
                {
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                }
                default:
                {
                    // The default branch hands the notification to the
                    // OnCustomProcessCreateNotification hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
                }
            }
        }

        /// <summary>
        /// Asks each owned collection in turn whether it holds the deleted sub-object and stops at
        /// the first one that reports true. Comments are tried before external links, and the
        /// custom hook is asked last.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            // The hook's answer becomes the overall result, so false means no part of this station
            // claimed the OID.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// A single update notification can carry several packets, and each packet updates one
        /// property independently of the others.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
            {
                // The packet version goes to SetVersionAndUpdate with the new value, so each
                // property keeps its own version.
                int packetVersion = notificationUpdatePacket.Version;
                // The numeric property id picks the backing field. The unboxing cast on NewValue
                // must match the runtime type of the value the server sent.
                switch ((PropertyId)notificationUpdatePacket.PropertyId_Int)
                {
                    case PropertyId.Station_CanScanComponentBarcodes:
                    {
                        SetVersionAndUpdate(PropertyId.Station_CanScanComponentBarcodes, packetVersion, ref _fieldCanScanComponentBarcodes, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_HasPCBBarcodeReadingSystem:
                    {
                        SetVersionAndUpdate(PropertyId.Station_HasPCBBarcodeReadingSystem, packetVersion, ref _fieldHasPCBBarcodeReadingSystem, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_OffsetX:
                    {
                        SetVersionAndUpdate(PropertyId.Station_OffsetX, packetVersion, ref _fieldOffsetX, (double)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_OffsetY:
                    {
                        SetVersionAndUpdate(PropertyId.Station_OffsetY, packetVersion, ref _fieldOffsetY, (double)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_OffsetZ:
                    {
                        SetVersionAndUpdate(PropertyId.Station_OffsetZ, packetVersion, ref _fieldOffsetZ, (double)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_SkipPCB:
                    {
                        SetVersionAndUpdate(PropertyId.Station_SkipPCB, packetVersion, ref _fieldSkipPCB, (SkipBoardWithUnknownBarcode)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_IPName:
                    {
                        // IPName arrives as a string, while the IP address in the next case is
                        // stored as an int.
                        SetVersionAndUpdate(PropertyId.Station_IPName, packetVersion, ref _fieldIPName, (string)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_IPAddress:
                    {
                        SetVersionAndUpdate(PropertyId.Station_IPAddress, packetVersion, ref _fieldIPAddress, (int)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_FixedConveyorRailDefaultDistanceOffset:
                    {
                        SetVersionAndUpdate(PropertyId.Station_FixedConveyorRailDefaultDistanceOffset, packetVersion, ref _fieldFixedConveyorRailDefaultDistanceOffset, (double)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_Allow407TraceSOKO:
                    {
                        SetVersionAndUpdate(PropertyId.Station_Allow407TraceSOKO, packetVersion, ref _fieldAllow407TraceSOKO, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_MaxNumberOfPlacementsPerGantry:
                    {
                        SetVersionAndUpdate(PropertyId.Station_MaxNumberOfPlacementsPerGantry, packetVersion, ref _fieldMaxNumberOfPlacementsPerGantry, (int)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_TraceabilitySystem:
                    {
                        SetVersionAndUpdate(PropertyId.Station_TraceabilitySystem, packetVersion, ref _fieldTraceabilitySystem, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_HardwareConfiguration:
                    {
                        // Reference properties go through SetVersionAndUpdateReference, which also
                        // receives the stored id field _fieldHardwareConfigurationId along with
                        // the new integer id from the packet.
                        SetVersionAndUpdateReference(PropertyId.Station_HardwareConfiguration, packetVersion, ref _fieldHardwareConfiguration, _fieldHardwareConfigurationId, (int)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_EnableAlternativeComponents:
                    {
                        SetVersionAndUpdate(PropertyId.Station_EnableAlternativeComponents, packetVersion, ref _fieldEnableAlternativeComponents, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_OddShapedComponentOption:
                    {
                        SetVersionAndUpdate(PropertyId.Station_OddShapedComponentOption, packetVersion, ref _fieldOddShapedComponentOption, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_SoftwareVersion:
                    {
                        SetVersionAndUpdate(PropertyId.Station_SoftwareVersion, packetVersion, ref _fieldSoftwareVersion, (string)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_DefaultStationTopologyConfiguration:
                    {
                        SetVersionAndUpdate(PropertyId.Station_DefaultStationTopologyConfiguration, packetVersion, ref _fieldDefaultStationTopologyConfiguration, (StationTopologyConfiguration)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_WhisperDownTheLine:
                    {
                        SetVersionAndUpdate(PropertyId.Station_WhisperDownTheLine, packetVersion, ref _fieldWhisperDownTheLine, (bool)notificationUpdatePacket.NewValue);
                        break;
                    }
                    case PropertyId.Station_StaticVisionSystem:
                    {
                        // Same reference handling as the hardware configuration, here for the
                        // static vision system and its id field.
                        SetVersionAndUpdateReference(PropertyId.Station_StaticVisionSystem, packetVersion, ref _fieldStaticVisionSystem, _fieldStaticVisionSystemId, (int)notificationUpdatePacket.NewValue);
                        break;
                    }
                    default:
                    {
                        // Properties not handled above, including ones added only on the server
                        // side, are passed per packet to the custom update hook rather than
                        // ignored here.
                        OnCustomProcessUpdateNotification(notificationUpdatePacket);
                        break;
                    }
                }
            }
        }

		#endregion
		
        #region Container traversal support

		/// <summary>
		/// Recursive function that performs a depth first search for the given Oid. It stops after the first match.  
		/// </summary>
		public override IObject FindObject(int nOid)
		{
		    // Stays null unless InternalFindObject returns a match, and the finally block uses it
		    // to choose the log message.
		    IObject result = null;
			// Only the starting message is guarded by the debug check. The result messages in the
			// finally block are always passed to DoLog.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			}
            try
            {
                // The depth-first search itself is done by InternalFindObject; this wrapper adds
                // only logging and the rethrow.
                result = InternalFindObject(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Station.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The finally block runs after an exception too. Since result is still null then,
				// a failed search is also logged as "did not find" after the error entry.
				if (result != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, result.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Goes deep into every object, without checking if it is already loaded.
		/// </summary>
        /// <param name="nOid">Identifier of the object which is searched for.</param>
		/// <returns>Pointer to the object if found otherwise null.</returns>
		public override IObject FindObjectDeep(int nOid)
		{
            // Like FindObject, but delegates to InternalFindObjectDeep, which per its summary does
            // not check whether objects are already loaded.
            IObject result = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			}
            try
            {
                result = InternalFindObjectDeep(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Station.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Format slots {0}, {1} and {2} take the OID, the type name of the match and this
				// station's ToString in that order.
				if (result != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
				}
			}
			return result;
		}

		/// <summary>
		/// Returns all children of this object which are in the given range. bOnlyIncludeLoaded determines if objects are
		/// requested from the server where none are loaded.  
		/// </summary>
        /// <param name="bOnlyIncludeLoaded">If true only objects are traversed that are loaded on client.</param>
        /// <param name="nHierarchyLevel">Number of levels to traverse. If it is 0 only the next level is processed, if it is 1 then the next two levels are processed, etc. If it is -1 all levels are searched.</param>
        /// <param name="dictServerObjects">Resulting list of all traversed objects.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before any logging, so a null dictionary throws
			// ArgumentNullException before the starting message is written.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			}
            try
            {
                // The dictionary is filled in place by InternalGetChildServerObjects and nothing
                // is returned. Objects already in it from the caller stay and count toward the
                // total logged below.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
			catch(Exception ex)
			{
				Logger.DoLog("Station.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
                // The count logged here covers the whole dictionary, including entries added
                // before this call. It is logged even when the traversal threw.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Gets all children that are subobjects (i.e. dependent objects that are actually owned by this object) of this object.
		/// </summary>
        /// <param name="childObjects">A list of child objects returned back.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
            // Rejects a null list before the helper can write into it.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                // The collected sub-objects are appended to the caller's list. No logging
                // surrounds this call except on failure.
                InternalGetChildSubObjects(childObjects);
            }
			catch(Exception ex)
			{
				Logger.DoLog("Station.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// The owner is queried till it reaches the top of the hierarchy. The highest object that is still
		/// making of server proxy object is then searched for the given Oid. 
		/// </summary>
		/// <param name="nServerObjectId">Identifier of the server object.</param>
		/// <returns>Null if no match is found, otherwise the server object associated with the Oid.</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
            // The search for a server object by id is delegated to InternalFindServerObject, and
            // this wrapper logs the outcome the same way as FindObject.
            IObject result = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			}
            try
            {
                result = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception ex)
			{
				Logger.DoLog("Station.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (result != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
				}
			}
			return result;
		}

        /// <summary>
        /// Determines if any server object somewhere in the hierarchy has a reference to the specified object. 
        /// </summary>
        /// <param name="nOid">Oid of target object, it looks for references.</param>
        /// <returns>True if any reference is found.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
            // Starts as false, so if InternalIsReferencedInHierarchy throws, the finally block
            // logs false before the exception propagates.
            bool result = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			}
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("Station.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The boolean is logged on every call, not only in debug mode, together with the
                // OID and this station's ToString.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, ToString());
            }
            return result;
		}
        #endregion
    }
}
