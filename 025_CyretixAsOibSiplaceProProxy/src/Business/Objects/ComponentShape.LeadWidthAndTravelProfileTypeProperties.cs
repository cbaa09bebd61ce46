/*
 * Holds part of a proxy object for a component shape, whose properties read and write their values
 * through a remote channel keyed by the object's OID. The five cached properties return a local
 * field on get. On set they skip unchanged values, then call the channel inside a TransactionScope
 * and a retry loop, record the old value with RollbackManager, and only then update the field. The
 * four travel-profile properties keep no field: every get and set goes to the channel, converting
 * between the enum and an int. All of them share SessionInstance's alive and initializing flags,
 * its retry limit, and ReliableChannelHelper for error handling.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	
	
	
	using System.ComponentModel;
	
	
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	
	using Cyretix.As.Oib.Common.Proxy;
	
	using Cyretix.As.Oib.Common.Proxy.Logging;
	
	
	
	using System.ServiceModel;
	
	using System.Net.Sockets;
	
	using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	

		/// <summary>
		/// Represents a component shape.
		/// </summary>
		public sealed partial class ComponentShape: ServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IRestrictionObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
		{

			/// <summary>
			/// Cached flag: the getter never calls the channel, so it shows the last value this
			/// proxy wrote or the value the field was loaded with elsewhere.
			/// </summary>
			[Documentation("Switches the SIPLACE Vision check for lead width.")]
			[DefaultValue(false)]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public bool CheckLeadWidth
			{
				// Returns the cached field only, with no remote call or retry loop.
				get { return _fieldCheckLeadWidth; }
				
				set
				{
					// An unchanged value returns before any transaction or remote call. For
					// example, setting false while the field is false sends nothing and records no
					// rollback entry.
					if (_fieldCheckLeadWidth.Equals(value))
              			{
              			    return;
              			}
              			
					// The scope spans the whole retry loop, so one Commit covers the single
					// successful remote write; an exception escaping the loop leaves the using
					// block before Commit is reached.
					using (var transaction = new TransactionScope(SessionInstance))
					{
						// The header never increments retry; it changes only through the ref calls
						// to ReliableChannelHelper. The loop therefore ends on break after success
						// or when those calls bring retry up to MaxNumberOfRetryAttempts. With a
						// limit of 0 the body never runs, and the field stays as it was.
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								// While the session is flagged dead and not initializing, no
								// remote set is tried. ForceCheckAlive gets retry by ref and
								// continue re-tests the loop condition. During initialization the
								// call goes ahead even if the service is not flagged alive.
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								//No Service (self) Call directly 
								//Call SIPP 
								GetChannel().set_CheckLeadWidth(OID, value);
											
								//Set New Value 
								RollbackManager.Set(_fieldCheckLeadWidth, PropertyId.ComponentShape_CheckLeadWidth, this);
								// RollbackManager.Set above receives the old field value because
								// it runs before this assignment. The channel call runs before
								// both, so if it throws, neither a rollback entry nor the new
								// value is stored.
								_fieldCheckLeadWidth = value;
							
								// Marking the service alive after a successful call lets the next
								// access skip the ForceCheckAlive branch.
								SessionInstance.IsServiceAlive = true;
							    break;
	                    	}
							catch (CommunicationException e)
				            {
								// Communication and socket failures are passed on with retry by
								// ref and are not rethrown here, so the loop goes round again
								// until the retry limit ends it.
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        // Any other exception is logged with the type and property name,
		                        // then rethrown unchanged. Commit is skipped and the field keeps
		                        // its old value.
		                        Logger.DoLog("ComponentShape:bool CheckLeadWidth: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						// Reached after a successful break, and also when the retry limit ends the
						// loop without a successful call. In that case the field was never changed
						// and no rollback entry was added.
						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// The RangeValue attribute of 0 to 999 is not checked in this setter; whatever int is
			/// given goes to the channel as it is.
			/// </summary>
			[Documentation("Global Pitch value of the component shape. (spacing between successive components).  It can be overwritten by the pitch values entered in the feeder offset for each assigned feeders (in case there is a value higher that zero).")]
			[RangeValue(0, 999)]
			[DefaultValue(0)]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public int Pitch
			{
				get { return _fieldPitch; }
				
				set
				{
					// Equality is compared on the cached int. Setting 5 over 5 returns at once,
					// while 5 over 0 starts a transaction.
					if (_fieldPitch.Equals(value))
              			{
              			    return;
              			}
              			
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								//No Service (self) Call directly 
								//Call SIPP 
								GetChannel().set_Pitch(OID, value);
											
								//Set New Value 
								RollbackManager.Set(_fieldPitch, PropertyId.ComponentShape_Pitch, this);
								// Assigned only after the remote set and the rollback record, the
								// same order the other cached setters use.
								_fieldPitch = value;
							
								SessionInstance.IsServiceAlive = true;
							    break;
	                    	}
							catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:int Pitch: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Composite property with no setter. ExpandableObjectConverter lets a property grid
			/// expand its nested members, so changes are made on the returned object and not by
			/// replacing it here.
			/// </summary>
			[Documentation("Handling information and parameters concerning the gluing process of the Component Shape")]
			[TypeConverter(typeof(ExpandableObjectConverter))]
			[Model(true)]
			[PropertyStereoType(PropertyType.Composite)]
			public GlueHandlingInfo GlueHandlingInfo
			{
				// Returns the same cached instance on every read; this getter makes no remote
				// call.
				get { return _fieldGlueHandlingInfo; }
			}
			
			
			/// <summary>
			/// Double-valued cached property. The RangeValue of 0 to 40 is not enforced here, so
			/// values outside it go to the channel unchanged.
			/// </summary>
			[Documentation("In the placement process, the value determines the distance, which the placement head will creep before the component is expected to touch the board surface. This can be used for components which have pins that are mounted through hole. The attribute takes only affect on stations running station software 706 and higher. On other stations this will be ignored.")]
			[RangeValue(0, 40)]
			[DefaultValue(0)]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public double CreepDistanceZ
			{
				get { return _fieldCreepDistanceZ; }
				
				set
				{
					// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0. Setting
					// NaN over a stored NaN, or -0.0 over 0.0, therefore returns without a remote
					// call.
					if (_fieldCreepDistanceZ.Equals(value))
              			{
              			    return;
              			}
              			
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								//No Service (self) Call directly 
								//Call SIPP 
								GetChannel().set_CreepDistanceZ(OID, (double)value);
											
								//Set New Value 
								RollbackManager.Set(_fieldCreepDistanceZ, PropertyId.ComponentShape_CreepDistanceZ, this);
								_fieldCreepDistanceZ = value;
							
								SessionInstance.IsServiceAlive = true;
							    break;
	                    	}
							catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:double CreepDistanceZ: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Cached flag that follows the same skip-if-equal, remote-set, rollback-then-assign
			/// sequence as CheckLeadWidth.
			/// </summary>
			[Documentation("Check if a component is picked upright. A component sensor is required for this option.")]
			[DefaultValue(false)]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public bool CheckForUprightPickedComponents
			{
				get { return _fieldCheckForUprightPickedComponents; }
				
				set
				{
					if (_fieldCheckForUprightPickedComponents.Equals(value))
              			{
              			    return;
              			}
              			
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								//No Service (self) Call directly 
								//Call SIPP 
								GetChannel().set_CheckForUprightPickedComponents(OID, value);
											
								//Set New Value 
								RollbackManager.Set(_fieldCheckForUprightPickedComponents, PropertyId.ComponentShape_CheckForUprightPickedComponents, this);
								// Updated only after the channel call succeeded and the old value
								// was handed to RollbackManager.
								_fieldCheckForUprightPickedComponents = value;
							
								SessionInstance.IsServiceAlive = true;
							    break;
	                    	}
							catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:bool CheckForUprightPickedComponents: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Not backed by a field and marked Model(false). Every read is a remote call, so two
			/// reads can differ if the remote side changes in between.
			/// </summary>
			[Documentation("Z axis movement profile of the downward motion, when picking up a component.")]
			[DefaultValue(TravelProfileTypePickUpMoveDown.Standard)]
			[Model(false)]
			public TravelProfileTypePickUpMoveDown TravelProfileTypePickupLower
			{
				get
				{
				
					
					// Undefined is returned when the loop ends without a successful call, for
					// example when MaxNumberOfRetryAttempts is 0 or the retry limit runs out.
					ProxyBizTypes.TravelProfileTypePickUpMoveDown result = ProxyBizTypes.TravelProfileTypePickUpMoveDown.Undefined;
				
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
							
							//No Service (self) Call directly 
							//Call Siplact 
							result = (ProxyBizTypes.TravelProfileTypePickUpMoveDown) GetChannel().get_TravelProfileTypePickupLower_Int(OID);
							
							// The int from the channel is cast to the enum without checking that
							// it names a defined member, so an unknown number comes back as that
							// raw enum value.
							SessionInstance.IsServiceAlive = true;
						    break;
	                	}
			            catch (CommunicationException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
			            catch (SocketException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
	                    catch (Exception ex)
	                    {
	                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePickUpMoveDown TravelProfileTypePickupLower: Got exception!", Logger.LogLevel.ERROR, ex);
	                        throw;
	                    }
					}
					return result;
				}
				set
				{
					// Unlike the cached properties, this setter has no equality check and records
					// nothing with RollbackManager. Every set opens a transaction and sends the
					// value, even one that is already stored remotely.
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								
								//No Service (self) Call directly 
								//Call Siplact 
								GetChannel().set_TravelProfileTypePickupLower_Int(OID, (int) value);
								
								SessionInstance.IsServiceAlive = true;
							    break;
		                	}
				            catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePickUpMoveDown TravelProfileTypePickupLower: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Works like TravelProfileTypePickupLower, with its own channel methods and enum type,
			/// and no local cache.
			/// </summary>
			[Documentation("Z axis movement profile of the upward motion, when a component was picked up.")]
			[DefaultValue(TravelProfileTypePickUpMoveUp.Standard)]
			[Model(false)]
			public TravelProfileTypePickUpMoveUp TravelProfileTypePickupRaise
			{
				get
				{
				
					
					// Stays Undefined unless a remote read succeeds before the retry limit is
					// reached.
					ProxyBizTypes.TravelProfileTypePickUpMoveUp result = ProxyBizTypes.TravelProfileTypePickUpMoveUp.Undefined;
				
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
							
							//No Service (self) Call directly 
							//Call Siplact 
							result = (ProxyBizTypes.TravelProfileTypePickUpMoveUp) GetChannel().get_TravelProfileTypePickupRaise_Int(OID);
							
							SessionInstance.IsServiceAlive = true;
						    break;
	                	}
			            catch (CommunicationException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
			            catch (SocketException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
	                    catch (Exception ex)
	                    {
	                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePickUpMoveUp TravelProfileTypePickupRaise: Got exception!", Logger.LogLevel.ERROR, ex);
	                        throw;
	                    }
					}
					return result;
				}
				set
				{
					// The transaction wraps a single remote write; there is no local field to
					// assign and no rollback entry to record.
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								
								//No Service (self) Call directly 
								//Call Siplact 
								GetChannel().set_TravelProfileTypePickupRaise_Int(OID, (int) value);
								
								SessionInstance.IsServiceAlive = true;
							    break;
		                	}
				            catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePickUpMoveUp TravelProfileTypePickupRaise: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Remote-only property, like the pick-up profiles, for the placement downward motion.
			/// </summary>
			[Documentation("Z axis movement profile of the downward motion, when placing a component on the board.")]
			[DefaultValue(TravelProfileTypePlacementMoveDown.Standard)]
			[Model(false)]
			public TravelProfileTypePlacementMoveDown TravelProfileTypePlaceLower
			{
				get
				{
				
					
					// Undefined is also what callers see when no attempt succeeded, so they cannot
					// tell it apart from a remote value that equals Undefined.
					ProxyBizTypes.TravelProfileTypePlacementMoveDown result = ProxyBizTypes.TravelProfileTypePlacementMoveDown.Undefined;
				
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
							
							//No Service (self) Call directly 
							//Call Siplact 
							result = (ProxyBizTypes.TravelProfileTypePlacementMoveDown) GetChannel().get_TravelProfileTypePlaceLower_Int(OID);
							
							SessionInstance.IsServiceAlive = true;
						    break;
	                	}
			            catch (CommunicationException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
			            catch (SocketException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
	                    catch (Exception ex)
	                    {
	                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePlacementMoveDown TravelProfileTypePlaceLower: Got exception!", Logger.LogLevel.ERROR, ex);
	                        throw;
	                    }
					}
					return result;
				}
				set
				{
					// No early return for an unchanged value, so repeated sets of the same profile
					// each cost a remote call inside its own transaction.
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								
								//No Service (self) Call directly 
								//Call Siplact 
								GetChannel().set_TravelProfileTypePlaceLower_Int(OID, (int) value);
								
								SessionInstance.IsServiceAlive = true;
							    break;
		                	}
				            catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePlacementMoveDown TravelProfileTypePlaceLower: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Remote-only property for the placement upward motion, read and written as an int
			/// over the channel.
			/// </summary>
			[Documentation("Z axis movement profile of the upward motion, when placing a component on the board.")]
			[DefaultValue(TravelProfileTypePlacementMoveUp.Standard)]
			[Model(false)]
			public TravelProfileTypePlacementMoveUp TravelProfileTypePlaceRaise
			{
				get
				{
				
					
					// Initial value returned only if the loop never completes a successful read.
					ProxyBizTypes.TravelProfileTypePlacementMoveUp result = ProxyBizTypes.TravelProfileTypePlacementMoveUp.Undefined;
				
					for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
								continue;
							}
							
							//No Service (self) Call directly 
							//Call Siplact 
							result = (ProxyBizTypes.TravelProfileTypePlacementMoveUp) GetChannel().get_TravelProfileTypePlaceRaise_Int(OID);
							
							SessionInstance.IsServiceAlive = true;
						    break;
	                	}
			            catch (CommunicationException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
			            catch (SocketException e)
			            {
							ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
			            }
	                    catch (Exception ex)
	                    {
	                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePlacementMoveUp TravelProfileTypePlaceRaise: Got exception!", Logger.LogLevel.ERROR, ex);
	                        throw;
	                    }
					}
					return result;
				}
				set
				{
					// The same transaction and retry sequence as the other profile setters,
					// without a cache and without rollback.
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								
								//No Service (self) Call directly 
								//Call Siplact 
								GetChannel().set_TravelProfileTypePlaceRaise_Int(OID, (int) value);
								
								SessionInstance.IsServiceAlive = true;
							    break;
		                	}
				            catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:ProxyBizTypes.TravelProfileTypePlacementMoveUp TravelProfileTypePlaceRaise: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						transaction.Commit();
					}
				}
			}
			
			
			/// <summary>
			/// Cached flag that follows the same write sequence as the other primitive properties,
			/// with its own PropertyId for the rollback entry.
			/// </summary>
			[Documentation("Determines if the component shape should be picked up with low force.")]
			[DefaultValue(false)]
			[Model(true)]
			[PropertyStereoType(PropertyType.Primitive)]
			public bool PickupWithLowForce
			{
				get { return _fieldPickupWithLowForce; }
				
				set
				{
					// Setting the stored value again returns before any transaction is opened.
					if (_fieldPickupWithLowForce.Equals(value))
              			{
              			    return;
              			}
              			
					using (var transaction = new TransactionScope(SessionInstance))
					{
						for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (! SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
									continue;
								}
								//No Service (self) Call directly 
								//Call SIPP 
								GetChannel().set_PickupWithLowForce(OID, value);
											
								//Set New Value 
								RollbackManager.Set(_fieldPickupWithLowForce, PropertyId.ComponentShape_PickupWithLowForce, this);
								_fieldPickupWithLowForce = value;
							
								SessionInstance.IsServiceAlive = true;
							    break;
	                    	}
							catch (CommunicationException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
				            catch (SocketException e)
				            {
								ReliableChannelHelper.HandleCommunicationError(ref retry, e, SessionInstance);
				            }
		                    catch (Exception ex)
		                    {
		                        Logger.DoLog("ComponentShape:bool PickupWithLowForce: Got exception!", Logger.LogLevel.ERROR, ex);
		                        throw;
		                    }
						}

						// Commits whether the loop ended by success or by reaching the retry
						// limit. In the second case _fieldPickupWithLowForce keeps its previous
						// value.
						transaction.Commit();
					}
				}
			}
		}
}
