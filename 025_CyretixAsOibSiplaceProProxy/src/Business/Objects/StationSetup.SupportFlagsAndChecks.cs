/*
 * Exposes station capability flags, the vision analysis type, the support-pin module type, the
 * custom placement range switch and station restriction queries as proxy members. Each one
 * forwards its read, write or query to the service channel from GetChannel, keyed by OID, ParentId
 * and ServerObjectId. All of them run the same bounded retry loop over the shared SessionInstance
 * and hand communication and socket errors to ReliableChannelHelper. Setters and query methods run
 * inside a TransactionScope on the session and commit after the loop ends without throwing. Enum
 * values cross the channel as ints and are cast at both ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary> MD: This class can be used to control global station settings</summary>
	public sealed partial class StationSetup : NonServerObjectBase , IDeserializationCallback, IProxy, IUndo
	{
		#region Properties
		
		
				

        /// <summary>
        /// Indicates if a feeder might be mounted to the default ('0') vibration tray siteunit
        /// 'TRUE' means yes.
        /// </summary>
        [Model(false)] 
		public bool ViPlacementIsAllowed
		{
			// Reads the flag with a bounded retry loop. The for statement has no increment, so the
			// counter i moves only inside the ReliableChannelHelper calls, which receive it by
			// ref. The loop ends on a successful call (break), or when those calls carry i up to
			// MaxNumberOfRetryAttempts.
			get
			{
				// Stays false if no attempt succeeds and nothing is thrown. A false result can
				// therefore also mean the service was never reached.
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// The liveness check is forced only when the session is marked not alive
						// and is not initializing. During initialization the channel call is
						// attempted even if the service is flagged dead.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							// Skips the channel call and re-tests the loop condition with whatever
							// counter value the helper left in i.
							continue;
						}
						
						result = GetChannel().get_ViPlacementIsAllowed(OID, ParentId, ServerObjectId);
						// A successful round trip marks the shared session alive again. Later
						// calls through the same SessionInstance then skip the forced check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						// Communication failures go to the helper together with the counter. The
						// loop then repeats instead of propagating the exception, unless the
						// helper itself throws.
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                // Socket failures get the same helper treatment as communication failures,
		                // so both count against the same retry budget.
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						// Any other exception is not retried. It is logged with the property
						// signature and rethrown unchanged to the caller.
						Logger.DoLog("StationSetup:bool ViPlacementIsAllowed: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// Get a flag that indicates whether the Pre pick configuration is allowed for the station.
        /// </summary>
        [Model(false)] 
		public bool SupportsPrePickConfiguration
		{
			// Same retry flow as ViPlacementIsAllowed, forwarding to
			// get_SupportsPrePickConfiguration. Returns false when the attempts run out.
			get
			{
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// Checking liveness before calling avoids issuing the request while the
						// session is known to be down and not initializing.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						result = GetChannel().get_SupportsPrePickConfiguration(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool SupportsPrePickConfiguration: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// Get a flag that indicates whether the Omitt flag for boards is supported by the station.
        /// </summary>
        [Model(false)] 
		public bool SupportsOmit
		{
			// Same retry flow, forwarding to get_SupportsOmit. An unreachable service and an
			// unsupported flag both yield false.
			get
			{
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						result = GetChannel().get_SupportsOmit(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool SupportsOmit: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// Gets a flag that indicates whether the Periodic Fiducial Measurement is supported by the station.
        /// </summary>
        [Model(false)] 
		public bool SupportsPeriodicFiducialMeasurement
		{
			// Same retry flow, forwarding to get_SupportsPeriodicFiducialMeasurement, with false
			// as the fallback after exhausted attempts.
			get
			{
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						result = GetChannel().get_SupportsPeriodicFiducialMeasurement(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool SupportsPeriodicFiducialMeasurement: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// MD: This property tells whether slice, hyper or none vision analysis is currently used.
        /// </summary>
        [Model(false)] 
		public int VisionAnalysisType
		{
			// Returns the raw int from the service, with no conversion or range check.
			get
			{
				// 0 serves both as the fallback when retries run out and as whatever 0 means to
				// the service. Callers cannot tell these two apart.
				int value = default(int);
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						value = GetChannel().get_VisionAnalysisType(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:int VisionAnalysisType: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				// The write runs inside a TransactionScope on the session. Commit is reached only
				// when the loop exits normally. A logged and rethrown exception leaves the scope
				// disposed without Commit having been called.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// The setter applies the same liveness gate as the getter, so a dead
							// session is re-checked before any write is attempted.
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							// The incoming int is sent to the service as is; nothing here
							// restricts it to known analysis types.
							GetChannel().set_VisionAnalysisType(OID, ParentId, ServerObjectId, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
						catch(Exception ex)
						{
							Logger.DoLog("StationSetup:int VisionAnalysisType: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// The loop also exits normally when the attempts are exhausted without
					// success. In that case Commit still runs, even though set_VisionAnalysisType
					// never completed.
					scope.Commit();
				}
			}
			
		}
        /// <summary>
        /// Get a flag that indicates whether the arbitrary configuration is allowed for the station.
        /// </summary>
        /// <returns>
        /// TRUE / FALSE
        /// </returns>
        [Model(false)] 
		public bool SupportsArbitraySetup
		{
			// Same retry flow, forwarding to get_SupportsArbitraySetup. Returns false after
			// exhausted attempts.
			get
			{
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						result = GetChannel().get_SupportsArbitraySetup(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool SupportsArbitraySetup: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// Checks if arbitrary setup of tray feeders is supported by the station.
        /// </summary>
        /// <returns>
        /// TRUE / FALSE
        /// </returns>
        [Model(false)] 
		public bool SupportsArbitraySetupOfTrayFeeders
		{
			// Same retry flow, forwarding to get_SupportsArbitraySetupOfTrayFeeders, with false as
			// the fallback.
			get
			{
				bool result = false;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						result = GetChannel().get_SupportsArbitraySetupOfTrayFeeders(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool SupportsArbitraySetupOfTrayFeeders: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return result;
			}
			
		}
        /// <summary>
        /// Indicates if station configured type is allowed modules type
        /// </summary>
        [Model(false)] 
        public SupportPinModuleType[] AllowedSupportPinModuleTypes
		{
			// Fetches the allowed module types as ints through the retry loop, then converts them
			// to enum values outside the loop.
			get
			{
                SupportPinModuleType[] convertedValues = null;
                // Holds the raw ints from the service. It stays null if no attempt succeeds.
                int[] value = null;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						value = GetChannel().get_AllowedSupportPinModuleTypes_Int(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:ProxyBizTypes.SupportPinModuleType[] AllowedSupportPinModuleTypes: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// A null reply, or exhausted retries, yields null rather than an empty array. An
				// empty reply yields an empty array.
				if (value != null) 
				{
                    if (convertedValues == null) 
					{
					    List<SupportPinModuleType> __temp = new List<SupportPinModuleType>();
                        // Each int is cast to SupportPinModuleType without a range check, and the
                        // order is kept. For example, a reply of [0, 3] becomes a two-element
                        // array holding (SupportPinModuleType)0 and (SupportPinModuleType)3, even
                        // if 3 names no member.
                        foreach (int val in value) 
                            __temp.Add((SupportPinModuleType) val);
						convertedValues = __temp.ToArray();
					}
				}
				return convertedValues;
			}
			
		}
        /// <summary>
        /// Indicates if station configured type is SupportPinModule
        /// </summary>
        [Lookup("AllowedSupportPinModuleTypes")] 
		[Documentation("Configured type of the support pin module")] 
		[DefaultValue(SupportPinModuleType.None)] 
		[Model(false)] 
		public SupportPinModuleType SupportPinModuleType
		{
			// The Lookup attribute links this property to AllowedSupportPinModuleTypes, but
			// neither this getter nor the setter reads that list.
			get
			{
                // Falls back to None when the retries run out, which matches the DefaultValue
                // attribute.
                SupportPinModuleType value = SupportPinModuleType.None;
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						// The channel works in ints, so the reply is cast to the enum. Any int
						// passes the cast, whether or not it names a member.
						value = (SupportPinModuleType) GetChannel().get_SupportPinModuleType_Int(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:ProxyBizTypes.SupportPinModuleType SupportPinModuleType: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							// The enum goes out as its int value. Nothing here checks it against
							// AllowedSupportPinModuleTypes before the write.
							GetChannel().set_SupportPinModuleType_Int(OID, ParentId, ServerObjectId, (int) value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
						catch(Exception ex)
						{
							Logger.DoLog("StationSetup:ProxyBizTypes.SupportPinModuleType SupportPinModuleType: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					// Commit follows the loop, so it also runs when the attempts are exhausted
					// without a completed write.
					scope.Commit();
				}
			}
			
		}
        /// <summary>
        /// Indicates if station supports custom placement range
        /// </summary>
        [Model(false)] 
		public bool IsCustomPlacementRangeEnabled
		{
			// Same retry flow, forwarding to get_IsCustomPlacementRangeEnabled. Returns false when
			// the attempts run out.
			get
			{
				bool value = default(bool);
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}
						
						value = GetChannel().get_IsCustomPlacementRangeEnabled(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
		            catch (SocketException se)
		            {
		                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
		            }
					catch(Exception ex)
					{
						Logger.DoLog("StationSetup:bool IsCustomPlacementRangeEnabled: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				// Same transactional write pattern as the other setters: the scope is committed
				// after the loop ends normally and skipped when an exception propagates.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
							
							// The bool is forwarded to the service as given; no read-back confirms
							// the change.
							GetChannel().set_IsCustomPlacementRangeEnabled(OID, ParentId, ServerObjectId, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
						catch(Exception ex)
						{
							Logger.DoLog("StationSetup:bool IsCustomPlacementRangeEnabled: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
			
		}
		#endregion Properties
		#region Methods
		
		#region Methods

        /// <summary>
        /// Check if station supports the given element.
        /// </summary>
        /// <param name="sre">
        /// Element to querie.
        /// </param>
        /// <param name="configureType">
        /// Element to querie.
        /// </param>
        /// <returns>
        /// True when supports, otherwise false
        /// </returns>
        public bool Supports(StationRestrictionElements sre, ConfigureType configureType)
        {
			// The retry loop here has no inner catch-all. Any exception other than communication
			// or socket errors, including one thrown by the helper calls, reaches this outer try.
			// The outer try logs it under the channel method name and rethrows it.
			try
			{
				// The enum arguments are cast to int because the channel method takes ints.
				int ssre = (int) sre;int ssconfigureType = (int) configureType;
				bool resultValue = default(bool);
                bool value = false;
				// Even this read-only query runs inside a TransactionScope on the session, which
				// is committed after the loop.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
                    		
							// The element and the configure type are evaluated together by the
							// service in one call.
							value = GetChannel().Supports_Int(OID, ParentId, ServerObjectId, ssre, ssconfigureType);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
					}
					// value stays false when the attempts are exhausted. The scope is still
					// committed, and false is returned.
					resultValue = value;
					scope.Commit();
			        // Returning inside the using block still disposes the scope, after Commit has
			        // run.
			        return resultValue;
				}
			}
			catch(Exception ex)
			{
            	Logger.DoLog("StationSetup.Supports_Int(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
			}
        }
        /// <summary>
        /// Check if station supports the given element.
        /// </summary>
        /// <param name="sre1"></param>
        /// <param name="sre2"></param>
        /// <param name="configureType"></param>
        /// <returns>
        /// True when supports, otherwise false
        /// </returns>
        public bool Supports(StationRestrictionElements sre1, StationRestrictionElements sre2, ConfigureType configureType)
        {
			try
			{
				// Same flow as the single-element Supports, except that both elements are passed
				// to Supports2_Int in one call.
				int ssre1 = (int) sre1;int ssre2 = (int) sre2;int ssconfigureType = (int) configureType;
				bool resultValue = default(bool);
                bool value = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
                    		
							// The elements are sent in the caller's order, sre1 then sre2.
							value = GetChannel().Supports2_Int(OID, ParentId, ServerObjectId, ssre1, ssre2, ssconfigureType);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
					}
					resultValue = value;
					// As in the single-element overload, the commit and the return also happen
					// when no attempt succeeded, with false as the result.
					scope.Commit();
			        return resultValue;
				}
			}
			catch(Exception ex)
			{
            	Logger.DoLog("StationSetup.Supports2_Int(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
			}
        }
        /// <summary>
        /// Return the configured type for given element
        /// </summary>
        /// <param name="sre1">
        /// Element to querie.
        /// </param>
        /// <param name="sre2">
        /// Element to querie.
        /// </param>
        /// <returns>
        /// Configured type.
        /// </returns>
        public ConfigureType GetConfiguredType(StationRestrictionElements sre1, StationRestrictionElements sre2)
        {
			try
			{
				int ssre1 = (int) sre1;int ssre2 = (int) sre2;
                // Undefined is only the starting value and is always overwritten by the cast
                // below. On exhausted retries the result is therefore (ConfigureType)0, which is
                // not necessarily Undefined.
                ConfigureType resultValue = ConfigureType.Undefined;
                int value = 0;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
                    		
							// Both elements are sent as ints, and the configured type comes back
							// as an int.
							value = GetChannel().GetConfiguredType_Int(OID, ParentId, ServerObjectId, ssre1, ssre2);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
					}
					// The cast has no validation. For example, a service reply of 2 becomes
					// (ConfigureType)2.
					resultValue = (ConfigureType) value;
					scope.Commit();
			        return resultValue;
				}
			}
			catch(Exception ex)
			{
            	// The log names the channel method, GetConfiguredType_Int, rather than the public
            	// method, as the other query methods do.
            	Logger.DoLog("StationSetup.GetConfiguredType_Int(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
			}
        }

        /// <summary>
		/// Tells if a PCB is attached to the reverse stopper for conveyor device (not for cross device).
        /// </summary>
        /// <param name="nTargetPlacingArea">
		/// Target placing area, from 0 to getCyretixNrOfRail().
        /// </param>
        /// <param name="nStopperPositionIndex">
		/// 0 to reverse stopper position of the placing area.
        /// </param>
        /// <param name="conveyorLaneType">
		/// Type of the conveyor.
        /// </param>
        /// <returns>
		/// True if PCB attached to reverse stopper, otherwise false.
        /// </returns>
        public bool IsPCBAtReverseStopper(int nTargetPlacingArea, int nStopperPositionIndex, ConveyorLaneType conveyorLaneType)
        {
			try
			{
				// The area and stopper index pass through unchanged; only the lane type is
				// converted to int for the channel.
				int nnTargetPlacingArea = nTargetPlacingArea;int nnStopperPositionIndex = nStopperPositionIndex;int ssconveyorLaneType = (int) conveyorLaneType;
		        // LBValue holds the service answer until the business-rule hook below replaces it.
		        bool LBValue = false;
                bool value = false;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
								continue;
							}
                    		
							// Placing area, stopper index and lane type are sent together in one
							// channel call.
							value = GetChannel().IsPCBAtReverseStopper_Int(OID, ParentId, ServerObjectId, nnTargetPlacingArea, nnStopperPositionIndex, ssconveyorLaneType);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch(CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
			            catch (SocketException se)
			            {
			                ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
			            }
					}
		            // Stays false if no attempt succeeded. That false then goes into the hook like
		            // a real answer.
		            LBValue = value;
					scope.Commit();
				}
			    // The service answer is passed to OnIsPCBAtReverseStopper_IntBusinessRuleCheck
			    // together with the original typed arguments. This happens after the scope has
			    // been committed and disposed, so the hook runs outside the transaction, and
			    // whatever it returns becomes the result.
			    LBValue = OnIsPCBAtReverseStopper_IntBusinessRuleCheck(LBValue, nTargetPlacingArea, nStopperPositionIndex, conveyorLaneType);return LBValue;
			}
			catch(Exception ex)
			{
            	// Exceptions thrown by the hook are also caught here, logged under the channel
            	// method name and rethrown.
            	Logger.DoLog("StationSetup.IsPCBAtReverseStopper_Int(): Got exception!", Logger.LogLevel.Error, ex);
            	throw;
			}
        }

		#endregion Methods

		#endregion Methods
    }
}
