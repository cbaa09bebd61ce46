/*
 * Exposes a ComponentShape's vacuum mode, thickness, presence-test, inspection and default reserve
 * type settings as properties. Each getter returns a cached field, and each setter pushes a
 * changed value to the server through GetChannel(). Every setter in this part first returns early
 * when nothing changed. It then opens a TransactionScope on SessionInstance and retries the
 * channel call in a loop bounded by MaxNumberOfRetryAttempts. After a successful call it records
 * the old value with RollbackManager, stores the new value and commits. Communication and socket
 * errors go to ReliableChannelHelper with a shared retry counter; any other exception is logged
 * and rethrown.
 */
using System;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
  public sealed partial class ComponentShape : ServerObjectBase
	{

 #region Properties 


	
			/// <summary>
			/// Controls the activation state Vacuum.
			/// </summary>
						[Model(true)]
		   [Documentation(@"Affects how vacuum checks (to check for the presence of a component) are performed before 0201 pickup.VSM_EARLY_VACUUM: The vacuum is switched on by the head when the top light barrier is triggered.VSM_VACUUM (Default): The vacuum is switched on by the head as soon as the bottom light barrier of the Z axis is activated.")]
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.VacuumSwitchMode.Vacuum)]
  public VacuumSwitchMode VACSwitchMode 
		{
			// Returns the cached field only; reading makes no server call, so the value is
			// whatever this proxy last stored.
			get  
			{
				return _fieldVACSwitchMode;
			}
			set 
			{
				// Enum Equals compares by value, so setting the current mode again returns here
				// with no transaction, no channel call and no rollback entry.
				if( _fieldVACSwitchMode.Equals(value) ) 
					return;

				// The scope wraps the whole retry loop. If an exception is rethrown from the loop,
				// control leaves the using block before Commit and the scope is disposed
				// uncommitted.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  // The loop body never increments this counter. It changes only inside the
				  // ReliableChannelHelper calls that take it by ref. With a limit of 3 and a first
				  // call that succeeds, the counter stays 0 and the loop breaks on the first pass.
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							// When the session reports the service down and is not initializing,
							// no channel call is attempted on this pass.
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        // ForceCheckAlive receives the counter by ref, and the continue then
				        // re-tests the loop condition before anything is sent.
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// The enum goes over the channel as its int value through
										// the _Int method. The server call comes before the
										// rollback record and the field update, so if it throws,
										// both stay as they were.
										GetChannel().set_VACSwitchMode_Int(OID, (int) value);
							// Records the field's old value, read before the assignment below,
							// under this property's PropertyId so the transaction can restore it.
							RollbackManager.Set(_fieldVACSwitchMode, PropertyId.ComponentShape_VACSwitchMode, this);
							_fieldVACSwitchMode = value;

					    // A completed call shows the service is reachable, so the flag is set back
					    // to true for later calls on the same session.
					    SessionInstance.IsServiceAlive = true;
				      // Leaves the loop at once after success, so the value is sent only once.
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      // A communication error is not rethrown here; the helper gets the counter
				      // and the loop tries again while the counter is below the limit.
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      // Socket errors take the same path as WCF communication errors.
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      // Any other exception is logged with the property name at Error level.
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:ProxyBizTypes.VacuumSwitchMode VACSwitchMode: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      // Rethrowing skips Commit.
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

	
			/// <summary>
			/// Handling information concerning the dipping process of the ComponentShape.
			/// </summary>
		   [Documentation(@"Handling information concerning the dipping process of the Component Shape")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
						[Model(true)]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Composite)]
		public DipHandlingInfo DipHandlingInfo =>
						_fieldDipHandlingInfo;

	
			/// <summary>
			/// Reference to the default ReserveType associated with this ComponentShape.
			/// </summary>
			[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
						[Model(true)]
		   [Documentation(@"Reference to the default ReserveType associated with this ComponentShape.")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Coupler)]
		[DefaultValue(null)]
		public IReserveType DefaultReserveType 
	  {
			get
			{
				// May return null when no default reserve type is set.
				return _fieldDefaultReserveType;
			}
			set
			{ 
							// The early return needs a non-null current value that Equals the new
							// one. When the current value is null, the setter goes on even if
							// value is null too, and sends null to the server again.
							if( _fieldDefaultReserveType != null && _fieldDefaultReserveType.Equals(value))
				return;
			    
					    // The new reference is checked against this object's session before any
					    // transaction opens, and the call is made even when value is null.
					    ValidateObjectSessionInstances(value);

				// Same transaction and retry pattern as the other setters, with parent and cache
				// bookkeeping added inside the try.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							// A down service skips the whole body, including the detach of the old
							// reserve type, until ForceCheckAlive has run.
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										  // Here != compares references. The old reserve type
										  // loses its parent and leaves the sub-object cache
										  // before the new one is attached, so the two are never
										  // attached at the same time.
										  if (_fieldDefaultReserveType != null && _fieldDefaultReserveType !=value)
				    {
				      ((ObjectBase) _fieldDefaultReserveType).RemoveFromSubObjectCacheAndSetParentNull();
				    }
				    // A non-null value is sent by its OID. Only after the field holds the new
				    // reference is it given this shape as parent and added to this shape's
				    // sub-object cache.
				    if(value != null)
				    {
							GetChannel().set_DefaultReserveType(OID, value.OID);
							RollbackManager.Set(_fieldDefaultReserveType, PropertyId.ComponentShape_DefaultReserveTypeRef, this);
							_fieldDefaultReserveType = value;

				      ((ObjectBase) _fieldDefaultReserveType).SetParent(this, false);
				      ((ObjectBase) _fieldDefaultReserveType).AddToServerObjectSubObjectCache(this);
				     }
				     else
				     {
							// Clearing sends null in place of an OID and records the old reference
							// for rollback before the field becomes null.
							GetChannel().set_DefaultReserveType(OID, null);
							RollbackManager.Set(_fieldDefaultReserveType, PropertyId.ComponentShape_DefaultReserveTypeRef, this);
							_fieldDefaultReserveType = null;

				     }
					    // Reached for both the set and the clear branch.
					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      // A retry after this point runs the whole body again. By then the old
				      // reserve type has already been detached, so the field's null and inequality
				      // tests decide whether it is detached again.
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      // The log text names the property and its interface type so failures on this
				      // reference can be told apart from the value setters.
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:ProxyBizi.IReserveType DefaultReserveType: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							// Runs after the using block, so the business-rule hook sees the new
							// field value. It does not run when the setter returned early.
							OnBusinessRuleCheckSetDefaultReserveType();
			}
	  }
   

		/// <summary>
		/// The actual height of a component.	  Notes:      Component body height and lead height contribute to ComponentShape Thickness; however, Thickness is not necessarily the sum of lead length and body height as leads are often mid-mounted on a body. Thickness value is best obtained from a data sheet.      Component length and width is handled via the DIPF object.       If a component's height exceeds 4mm, the component sensor camera can only check for presence of the component.
		/// </summary>
		[RangeValue(0D, 65535D)]
		[Model(true)]
		   [Documentation(@"The actual height of a component.  Notes:      Component body height and lead height contribute to ComponentShape Thickness; however, Thickness is not necessarily the sum of lead length and body height as leads are often mid-mounted on a body. Thickness value is best obtained from a data sheet.      Component length and width is handled via the DIPF object.       If a component's height exceeds 4mm, the component sensor camera can only check for presence of the component.")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(0D)]
		public double Thickness 
		{
			get  
			{
				// Plain cached double, 0 by its DefaultValue attribute.
				return _fieldThickness;
			}
			set 
			{
				// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Setting NaN
				// over NaN, or -0.0 over 0.0, therefore returns here without a server call.
				if( _fieldThickness.Equals(value) ) 
					return;

				// Same retry and commit pattern as VACSwitchMode, with the value sent as a double.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// The (double) cast is applied to a value already of that
										// type. This setter does not test the RangeValue bounds of
										// 0 to 65535, so a value such as 70000 is sent to the
										// channel as given.
										GetChannel().set_Thickness(OID, (double) value);
							// The old thickness is recorded before the field changes, so a
							// rollback restores the last value the server accepted.
							RollbackManager.Set(_fieldThickness, PropertyId.ComponentShape_Thickness, this);
							_fieldThickness = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      // The rethrow leaves _fieldThickness at its old value whenever the failure
				      // came from the channel call.
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:double Thickness: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

		/// <summary>
		/// This property defines the component height expected by the component sensor (component height + 10-20%) to account for irregularly-shaped/turned components.
		/// </summary>
		[RangeValue(0D, 4D)]
		[Model(true)]
		   [Documentation(@"This property defines the component height expected by the component sensor (component height + 10-20%) to account for irregularly-shaped/turned components.")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(0D)]
		public double ThicknessTolerance 
		{
			get  
			{
				return _fieldThicknessTolerance;
			}
			set 
			{
				// Uses the same double.Equals comparison as Thickness, including its NaN and
				// signed-zero cases.
				if( _fieldThicknessTolerance.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// The 0 to 4 RangeValue bounds are not checked in this
										// setter either; 4.5 would be sent unchanged.
										GetChannel().set_ThicknessTolerance(OID, (double) value);
							// Rollback is keyed by ThicknessTolerance's own PropertyId, so it is
							// restored apart from Thickness.
							RollbackManager.Set(_fieldThicknessTolerance, PropertyId.ComponentShape_ThicknessTolerance, this);
							_fieldThicknessTolerance = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      // On this path the exception propagates from the setter with the cached
				      // tolerance still at its old value.
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:double ThicknessTolerance: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

		/// <summary>
		/// True if.
		/// Default: false
		/// </summary>
						[Model(true)]
		   [Documentation(@"True if. Default: false")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(false)]
		public bool RejectFeeder 
		{
			get  
			{
				return _fieldRejectFeeder;
			}
			set 
			{
				// A bool that is already equal returns at once, so toggling to the same state
				// never opens a transaction.
				if( _fieldRejectFeeder.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// Booleans go straight to the channel with no _Int
										// conversion, unlike the enum properties of this class.
										GetChannel().set_RejectFeeder(OID, value);
							RollbackManager.Set(_fieldRejectFeeder, PropertyId.ComponentShape_RejectFeeder, this);
							_fieldRejectFeeder = value;

					    // The flag is reset only after the call and the rollback record have both
					    // succeeded.
					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:bool RejectFeeder: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      // Rethrown after logging, so the caller sees the original exception.
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

	
			/// <summary>
			/// Specifies the presence test to be used before placing the ComponentShape.
			/// </summary>
						[Model(true)]
		   [Documentation(@"Specifies the presence test to be used before placing the ComponentShape.")]
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ComponentPresenceCheckMode.PresenceOnly)]
  public ComponentPresenceCheckMode TestModeBeforePlacement 
		{
			get  
			{
				return _fieldTestModeBeforePlacement;
			}
			set 
			{
				// Compared by enum value, like VACSwitchMode.
				if( _fieldTestModeBeforePlacement.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// Sent as int through the _Int channel method, like the
										// other enum setters.
										GetChannel().set_TestModeBeforePlacement_Int(OID, (int) value);
							// The old placement test mode is recorded for rollback before the
							// field is overwritten.
							RollbackManager.Set(_fieldTestModeBeforePlacement, PropertyId.ComponentShape_TestModeBeforePlacement, this);
							_fieldTestModeBeforePlacement = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:ProxyBizTypes.ComponentPresenceCheckMode TestModeBeforePlacement: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							// The business-rule hook runs after the commit, and only when the mode
							// actually changed. TestModeAfterPickup has no such hook.
							OnBusinessRuleCheckSetTestModeBeforePlacement();
			}
			
		}

	
			/// <summary>
			/// Specifies the presence test to be used after picking up the ComponentShape.
			/// </summary>
						[Model(true)]
		   [Documentation(@"Specifies the presence test to be used after picking up the ComponentShape.")]
		[DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickupComponentPresenceCheckMode.PresenceOnly)]
  public PickupComponentPresenceCheckMode TestModeAfterPickup 
		{
			get  
			{
				return _fieldTestModeAfterPickup;
			}
			set 
			{
				// The type here is PickupComponentPresenceCheckMode, a different enum from the one
				// TestModeBeforePlacement uses.
				if( _fieldTestModeAfterPickup.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// The enum's int value is sent through its own _Int
										// channel method.
										GetChannel().set_TestModeAfterPickup_Int(OID, (int) value);
							RollbackManager.Set(_fieldTestModeAfterPickup, PropertyId.ComponentShape_TestModeAfterPickup, this);
							_fieldTestModeAfterPickup = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      // The log text records the pickup presence-check enum type with the property
				      // name.
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:ProxyBizTypes.PickupComponentPresenceCheckMode TestModeAfterPickup: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

		/// <summary>
		/// True if.
		/// Default: false. Used for tantal components on X feeders. If set, the station will stop after a pickup error to prevent cutting into such a component.
		/// </summary>
						[Model(true)]
		   [Documentation(@"True if. Default: falseUsed for tantal components on X feeders. If set, the station will stop after a pickup error to prevent cutting into such a component.")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(false)]
		public bool StopAfterPickupError 
		{
			get  
			{
				return _fieldStopAfterPickupError;
			}
			set 
			{
				// No early return happens unless the flag really changes, so equal writes cost no
				// round trip.
				if( _fieldStopAfterPickupError.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// Sent as a plain bool over the channel.
										GetChannel().set_StopAfterPickupError(OID, value);
							// Rollback stores the previous flag under StopAfterPickupError's id.
							RollbackManager.Set(_fieldStopAfterPickupError, PropertyId.ComponentShape_StopAfterPickupError, this);
							_fieldStopAfterPickupError = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:bool StopAfterPickupError: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

		/// <summary>
		/// Used for MeasurementDepth attribute of Vision DIPF leaded components: lead inspection, BGAs: ball inspection, chips: dimension control
		/// </summary>
						[Model(true)]
		   [Documentation(@"Used for MeasurementDepth attribute of Vision DIPF leaded components: lead inspection, BGAs: ball inspection, chips: dimension control")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(false)]
		public bool DoInspection 
		{
			get  
			{
				return _fieldDoInspection;
			}
			set 
			{
				// Unchanged values skip the transaction, like every setter in this class.
				if( _fieldDoInspection.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// DoInspection and DoFaceDownRecognition follow the same
										// bool path but use separate channel calls, PropertyIds
										// and fields, so each rolls back on its own.
										GetChannel().set_DoInspection(OID, value);
							RollbackManager.Set(_fieldDoInspection, PropertyId.ComponentShape_DoInspection, this);
							_fieldDoInspection = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:bool DoInspection: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}

		/// <summary>
		/// Used for MeasurementDepth attribute of Vision DIPF
		/// </summary>
						[Model(true)]
		   [Documentation(@"Used for MeasurementDepth attribute of Vision DIPF")]
		[PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
		[DefaultValue(false)]
		public bool DoFaceDownRecognition 
		{
			get  
			{
				return _fieldDoFaceDownRecognition;
			}
			set 
			{
				// Equal bool values return before the scope is created.
				if( _fieldDoFaceDownRecognition.Equals(value) ) 
					return;

				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
				  int retryCounter = 0;
				  while(retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
				  {
				    try
				    {
				    
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
				        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
				        continue;
				      }
										// Sent as a bool through its own channel method.
										GetChannel().set_DoFaceDownRecognition(OID, value);
							RollbackManager.Set(_fieldDoFaceDownRecognition, PropertyId.ComponentShape_DoFaceDownRecognition, this);
							// The field is assigned only after the channel call and rollback
							// record succeed, so on failure the getter still returns the old
							// value.
							_fieldDoFaceDownRecognition = value;

					    SessionInstance.IsServiceAlive = true;
				      break;
				    }
				    catch(System.ServiceModel.CommunicationException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(System.Net.Sockets.SocketException ex)
				    {
				      ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
				    }
				    catch(Exception ex)
				    {
				      Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("ComponentShape:bool DoFaceDownRecognition: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				      // Rethrown after logging; Commit is skipped and the scope is disposed
				      // uncommitted.
				      throw;
				    }
				  }
				  scope.Commit();
				}

							}
			
		}
#endregion 
}
}
