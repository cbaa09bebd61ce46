/*
 * Extends the ComponentShape partial class with eleven scalar properties and a read-only Comments
 * dictionary. Each getter returns only a cached field. Each setter follows the same pattern:
 * return early if the value is unchanged, open a TransactionScope on the session, and try the
 * matching channel setter by OID inside a retry loop. On success the setter records the old value
 * with RollbackManager, assigns the field and marks the service alive. Communication and socket
 * errors go to ReliableChannelHelper for another try. Any other exception is logged and rethrown,
 * which skips the commit.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class ComponentShape : ServerObjectBase, IRestrictionObjectBase
	{
		#region Scalars
		
		#region Weight

        /// <summary>
        ///	Mass in grams.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("Mass in grams.")]
		public double Weight
		{
			// No remote call is made, so the value is the last one assigned to the field, by a
			// successful set here or elsewhere in the class.
			get
			{
				return _fieldWeight;
			}
			set
			{
				// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so setting
				// NaN over NaN, or -0.0 over 0.0, returns here with no transaction and no server
				// call.
				if (_fieldWeight.Equals(value))
					return;

				// The scope wraps the whole retry loop, so the rollback record made on success
				// belongs to this transaction. Commit below runs after a success and also when the
				// loop runs out of attempts, but not when a non-communication exception escapes.
				using (var scope = new TransactionScope(SessionInstance))
				{
					// The for header has no increment: attempt changes only through the ref
					// argument passed to ForceCheckAlive and HandleCommunicationError, so those
					// helpers decide how many passes happen. If MaxNumberOfRetryAttempts is zero
					// or less, the body never runs and the setter commits without touching the
					// server or the field.
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							// When the session is marked not alive, a liveness check takes the
							// place of the remote call. While the session is initializing this
							// guard is bypassed, so the call is tried anyway.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								// continue goes back to the loop condition, so the next pass reads
								// IsServiceAlive again before trying the call.
								continue;
							}
							// The server is updated before any local state. If this call throws,
							// neither the rollback record nor the field changes.
							GetChannel().set_Weight(OID, (Double) value);
							// Stores the old value under this property's id so a rollback can
							// restore it. The field is read here, before the assignment on the
							// next line.
							RollbackManager.Set(_fieldWeight, PropertyId.ComponentShape_Weight, this);
							_fieldWeight = value;
							// A successful call shows the channel works, so the flag is set back
							// to true for later calls on the same session.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							// Communication and socket failures are not rethrown here. The helper
							// adjusts attempt, and the loop tries again while attempt stays under
							// the limit.
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:double Weight: Got exception!", Logger.LogLevel.Error, ex);
							// A bare throw keeps the original stack trace. The exception leaves
							// the using block, so the Commit below is skipped.
							throw;
						}
					}

					// Also reached when the attempts ran out without a success, in which case the
					// field still holds its old value.
					scope.Commit();
				}
			}
		}

		#endregion

		#region VacuumLeackage

        /// <summary>
        ///	Specifies the amount of vacuum leakage allowed.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("Specifies the amount of vacuum leakage allowed.")]
		public double VacuumLeackage
		{
			get
			{
				return _fieldVacuumLeackage;
			}
			set
			{
				// Same early return as Weight: an equal double, including NaN over NaN, skips the
				// server round trip.
				if (_fieldVacuumLeackage.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// Example: changing 0.0 to 0.5 sends 0.5 to the server first, then
							// stores 0.0 in the rollback record, then sets the field to 0.5.
							GetChannel().set_VacuumLeackage(OID, (Double) value);
							RollbackManager.Set(_fieldVacuumLeackage, PropertyId.ComponentShape_VacuumLeackage, this);
							_fieldVacuumLeackage = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:double VacuumLeackage: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region SuppressLimitCheck

        /// <summary>
        ///	If activated, 603 stations and greater will suppress limit checks on the lead dimensions.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("If activated, 603 stations and greater will suppress limit checks on the lead dimensions.")]
		public bool SuppressLimitCheck
		{
			get
			{
				return _fieldSuppressLimitCheck;
			}
			set
			{
				// A bool compares by value, so only a real flip from false to true, or back,
				// starts a transaction.
				if (_fieldSuppressLimitCheck.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// The bool is passed unchanged. The double and enum setters cast their
							// values first.
							GetChannel().set_SuppressLimitCheck(OID, value);
							RollbackManager.Set(_fieldSuppressLimitCheck, PropertyId.ComponentShape_SuppressLimitCheck, this);
							_fieldSuppressLimitCheck = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:bool SuppressLimitCheck: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region VisionCompatibility
		
        /// <summary>
        ///	VisionSystemType, which is compatible with this ComponentShape
        ///	</summary>
		[Model(true)]
		[DefaultValue(Business.Types.VisionSystemType.SiplaceVision)]
		[Documentation("VisionSystemType, which is compatible with this ComponentShape")]
		public Business.Types.VisionSystemType VisionCompatibility
		{
			get
			{
				return _fieldVisionCompatibility;
			}
			set
			{
				// Enum Equals compares the underlying values, so two enum names that share a
				// number count as equal and skip the call.
				if (_fieldVisionCompatibility.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// The enum goes to the server as its Int32 underlying value through
							// the _Int form of the channel method. The rollback record on the next
							// line still stores the old value typed as the enum.
							GetChannel().set_VisionCompatibility_Int(OID, (Int32) value);
							RollbackManager.Set(_fieldVisionCompatibility, PropertyId.ComponentShape_VisionCompatibility, this);
							_fieldVisionCompatibility = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:ProxyBizTypes.VisionSystemType VisionCompatibility: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region SpecialPlacementProcess
		
        /// <summary>
        ///	Marks a component shape as a  component shape, which requires special advanced processing technology (e.g. 0201, 01005)
        ///	</summary>
		[Model(true)]
		[DefaultValue(SpecialPlacementProcess.Standard)]
		[Documentation("Marks a component shape as a  component shape, which requires special advanced processing technology (e.g. 0201, 01005)")]
		public SpecialPlacementProcess SpecialPlacementProcess
		{
			get
			{
				// The property and its enum type share the name SpecialPlacementProcess. The
				// DefaultValue attribute above resolves to the enum member Standard.
				return _fieldSpecialPlacementProcess;
			}
			set
			{
				if (_fieldSpecialPlacementProcess.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// Same Int32 conversion as VisionCompatibility. Any value held in the
							// enum, named or not, is cast and sent unchanged.
							GetChannel().set_SpecialPlacementProcess_Int(OID, (Int32) value);
							RollbackManager.Set(_fieldSpecialPlacementProcess, PropertyId.ComponentShape_SpecialPlacementProcess, this);
							_fieldSpecialPlacementProcess = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:ProxyBizTypes.SpecialPlacementProcess SpecialPlacementProcess: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion
		
		#region CoplanarityTolerance

        /// <summary>
        ///	Tolerance value in mm for coplanarity measuring
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("Tolerance value in mm for coplanarity measuring")]
		public double CoplanarityTolerance
		{
			get
			{
				return _fieldCoplanarityTolerance;
			}
			set
			{
				// No sign or range check is made in this setter, so a negative tolerance passes
				// the equality test and goes to the server as given.
				if (_fieldCoplanarityTolerance.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							GetChannel().set_CoplanarityTolerance(OID, (Double) value);
							// The rollback record comes after the remote call succeeds. Recording
							// it before the call would leave an entry for a change the server
							// never accepted.
							RollbackManager.Set(_fieldCoplanarityTolerance, PropertyId.ComponentShape_CoplanarityTolerance, this);
							_fieldCoplanarityTolerance = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:double CoplanarityTolerance: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region DoNotReject3DCoplanarity

        /// <summary>
        ///	Specifies if the component shape is put in the reject bin in case of a failed coplanarity measuring.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Specifies if the component shape is put in the reject bin in case of a failed coplanarity measuring.")]
		public bool DoNotReject3DCoplanarity
		{
			get
			{
				return _fieldDoNotReject3DCoplanarity;
			}
			set
			{
				if (_fieldDoNotReject3DCoplanarity.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// As in the other setters, the server receives the change before the
							// local field does. A reader of the getter during this call still sees
							// the old flag.
							GetChannel().set_DoNotReject3DCoplanarity(OID, value);
							RollbackManager.Set(_fieldDoNotReject3DCoplanarity, PropertyId.ComponentShape_DoNotReject3DCoplanarity, this);
							_fieldDoNotReject3DCoplanarity = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:bool DoNotReject3DCoplanarity: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region CustomMass
		
        /// <summary>
        ///	User specified mass of the component.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[RangeValue(0, 10000)]
		[DefaultValue(0)]
		[Documentation("User specified mass of the component.")]
		public double CustomMass
		{
			get
			{
				return _fieldCustomMass;
			}
			set
			{
				// The RangeValue attribute of 0 to 10000 is not applied in this setter. For
				// example, 12000 passes the equality check and is sent to the server unchanged.
				if (_fieldCustomMass.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// On success, the old mass goes into the rollback record and the field
							// takes the new value, exactly as in Weight.
							GetChannel().set_CustomMass(OID, (Double) value);
							RollbackManager.Set(_fieldCustomMass, PropertyId.ComponentShape_CustomMass, this);
							_fieldCustomMass = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:double CustomMass: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region UseCustomMassDefinition
		
        /// <summary>
        ///	Switch whether the custom mass or the calculated mass is returned by the Mass attribute of the component shape.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Switch whether the custom mass or the calculated mass is returned by the Mass attribute of the component shape.")]
		public bool UseCustomMassDefinition
		{
			get
			{
				return _fieldUseCustomMassDefinition;
			}
			set
			{
				// Only this flag is sent. CustomMass is not read or written here, so changing both
				// properties takes two separate transactions and two server calls.
				if (_fieldUseCustomMassDefinition.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// The server receives the flag by OID, and the field is assigned only
							// after this call returns.
							GetChannel().set_UseCustomMassDefinition(OID, value);
							RollbackManager.Set(_fieldUseCustomMassDefinition, PropertyId.ComponentShape_UseCustomMassDefinition, this);
							_fieldUseCustomMassDefinition = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:bool UseCustomMassDefinition: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion


		#region CheckColinearity
		
        /// <summary>
        ///	Switches the SIPLACE Vision check for the colinearity.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Switches the SIPLACE Vision check for the colinearity.")]
		public bool CheckColinearity
		{
			get
			{
				return _fieldCheckColinearity;
			}
			set
			{
				// Unchanged values return before any TransactionScope is created, so repeated sets
				// of the same flag cost nothing remotely.
				if (_fieldCheckColinearity.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							GetChannel().set_CheckColinearity(OID, value);
							RollbackManager.Set(_fieldCheckColinearity, PropertyId.ComponentShape_CheckColinearity, this);
							_fieldCheckColinearity = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							// The log text names the property and its type, so failures from the
							// different setters can be told apart by message.
							Logger.DoLog("ComponentShape:bool CheckColinearity: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion

		#region CheckLeadLength
		
        /// <summary>
        ///	Switches the SIPLACE Vision check for lead length.
        ///	</summary>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Switches the SIPLACE Vision check for lead length.")]
		public bool CheckLeadLength
		{
			get
			{
				return _fieldCheckLeadLength;
			}
			set
			{
				// Same early return as the other flags. A set to the current value neither commits
				// nor touches the rollback manager.
				if (_fieldCheckLeadLength.Equals(value))
					return;

				using (var scope = new TransactionScope(SessionInstance))
				{
					for (
						Int32 attempt = 0; 
						attempt < SessionInstance.MaxNumberOfRetryAttempts;
						)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
								continue;
							}
							// Communication errors raised by this call follow the retry path
							// below. Any other exception is logged and rethrown.
							GetChannel().set_CheckLeadLength(OID, value);
							RollbackManager.Set(_fieldCheckLeadLength, PropertyId.ComponentShape_CheckLeadLength, this);
							_fieldCheckLeadLength = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref attempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ComponentShape:bool CheckLeadLength: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					// Commits the scope opened above, whether the loop ended by a successful break
					// or by running out of attempts.
					scope.Commit();
				}
			}
		}

		#endregion
		#endregion

		#region Collections

		#region Comments

        /// <summary>
        ///	A collection of Comments for the ComponentShape.
        ///	</summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Collection)]
		[CollectionType("int",
			CollectionTypeAttribute.PartType.Key, 1,
			ObjectStereotype.Int)]
		[CollectionType("string",
			CollectionTypeAttribute.PartType.Value, 1,
			ObjectStereotype.String)]
		[Documentation("A collection of Comments for the ComponentShape.")]
		public DictionaryProxy<Int32, String> Comments
		{
			// Returns the field itself, with no remote call and no transaction. The attributes
			// describe int keys and string values. With no setter, callers can only change entries
			// through the returned DictionaryProxy, not replace the whole dictionary.
			get { return this._fieldComments; }
		}
		#endregion
		#endregion

	}
}
