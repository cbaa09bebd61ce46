/*
 * Exposes the nozzle type's pickup, mass and ID-scan settings as properties that read a locally
 * held field and write through to a remote service. Every setter follows the same path. It first
 * refuses writes on resource objects and skips values equal to the current one. It then opens a
 * TransactionScope on the session and pushes the new value to the server through GetChannel()
 * using the object's OID. Only after the server call returns does it record the old value with
 * RollbackManager and update the local field. Communication and socket failures go to
 * ReliableChannelHelper inside a loop bounded by the session's retry limit, and the shared
 * SessionInstance liveness flag decides whether a call is tried at all.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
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
	public sealed partial class NozzleType : ServerObjectBase, IObject, ICustomizableResourceObject, IDeserializationCallback
	{
		#region Properties

		/// <summary>
		///   Documentation for ForceContactlessPickup
		/// </summary>
		/// <remarks>
		///   If true, this overwrites the setting in the component shape. Used for X-series.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("If true, this overwrites the setting in the component shape. Used for X-series.")]
		public bool ForceContactlessPickup
		{
			get
			{
				// Reads the locally held field only, with no server call, so the value is whatever
				// the last successful setter or the object's loading left behind.
				return _fieldForceContactlessPickup;
			}
			set
			{
				// Resource objects are treated as read-only here: the write is dropped after an
				// error log and no exception reaches the caller, so a caller that needs to know
				// must check IsResourceObject itself.
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.ForceContactlessPickup: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// An unchanged value returns before any transaction or server call, so assigning
				// the current value again costs nothing and leaves no rollback entry.
				if (_fieldForceContactlessPickup.Equals(value))
				{
					return;
				}
				// The scope is committed only at the end of the using block. An exception rethrown
				// from inside the loop leaves the block without reaching Commit.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					// num is the attempt counter, and the helpers below receive it by ref. Whether
					// the loop runs again after a failure therefore depends on how they change it
					// against MaxNumberOfRetryAttempts.
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// While the session is marked as not alive, no write is attempted
							// unless the session is still initializing. The helper gets a chance
							// to re-check the service, and continue re-evaluates the loop bound
							// with the possibly updated counter.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The server is written first. If this call throws, neither the
							// rollback record nor the local field has been touched, so the proxy
							// never shows a value the server did not accept.
							GetChannel().set_ForceContactlessPickup(OID, (bool)value);
							// The field still holds the previous value at this point, so the
							// rollback entry is keyed by this property's id and carries the value
							// from before the change.
							RollbackManager.Set(_fieldForceContactlessPickup, PropertyId.NozzleType_ForceContactlessPickup, this);
							_fieldForceContactlessPickup = value;
							// A successful round trip marks the shared session as alive again,
							// which lets later setters on any object skip the liveness check
							// above.
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							// Communication failures are not rethrown here; the helper handles
							// them with the counter by ref, and the loop then tries again while
							// num stays below the limit.
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							// Any other exception is logged as a warning and rethrown unchanged,
							// ending the retry loop and skipping Commit.
							Logger.DoLog("NozzleType:bool ForceContactlessPickup: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					// Reached when the loop ends without an exception: after the break on success,
					// or once num is no longer below the retry limit.
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for Supports01005
		/// </summary>
		/// <remarks>
		///   Marks a Nozzle Type as part of the 01005 advanced technology
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Marks a Nozzle Type as part of the 01005 advanced technology")]
		public bool Supports01005
		{
			get
			{
				return _fieldSupports01005;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.Supports01005: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Same guard, no-op check and retry sequence as ForceContactlessPickup; only the
				// channel method and the PropertyId differ.
				if (_fieldSupports01005.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The server is written before the rollback entry and the local field,
							// the same order as in the other setters.
							GetChannel().set_Supports01005(OID, (bool)value);
							RollbackManager.Set(_fieldSupports01005, PropertyId.NozzleType_Supports01005, this);
							_fieldSupports01005 = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:bool Supports01005: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for InterferingOutline
		/// </summary>
		/// <remarks>
		///   The interfering rotation symmetric outline of the nozzle type. Important for the calculation of collisions between nozzles and already placed components on the board.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Documentation("The interfering rotation symmetric outline of the nozzle type. Important for the calculation of collisions between nozzles and already placed components on the board.")]
		public RotationSymetricOutline InterferingOutline
		{
			get
			{
				// There is no setter; callers get the field's current outline object and cannot
				// replace it through this property.
				return _fieldInterferingOutline;
			}
		}

		/// <summary>
		///   Documentation for Mass
		/// </summary>
		/// <remarks>
		///   The mass of the nozzle in grams. Needed for the calculation of recommended accelerations of the heads z-axis.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("The mass of the nozzle in grams. Needed for the calculation of recommended accelerations of the heads z-axis.")]
		public double Mass
		{
			get
			{
				return _fieldMass;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.Mass: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// double.Equals treats NaN as equal to NaN, unlike ==. Setting NaN when the field
				// already holds NaN therefore returns here instead of calling the server again.
				// 0.0 and -0.0 also compare equal, so switching between them is skipped.
				if (_fieldMass.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The value is sent exactly as given; this setter applies no unit
							// conversion or range check of its own.
							GetChannel().set_Mass(OID, (double)value);
							// Example: changing Mass from 2.5 to 3.0 passes 2.5 here together with
							// PropertyId.NozzleType_Mass, and only the next line stores 3.0
							// locally.
							RollbackManager.Set(_fieldMass, PropertyId.NozzleType_Mass, this);
							_fieldMass = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:double Mass: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for ComponentAdhesionCoefficient
		/// </summary>
		/// <remarks>
		///   A coefficient which describes the adhesive behavior of a component on the nozzle. This is needed for the calculation of recommended axis accelerations.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("A coefficient which describes the adhesive behavior of a component on the nozzle. This is needed for the calculation of recommended axis accelerations.")]
		public double ComponentAdhesionCoefficient
		{
			get
			{
				return _fieldComponentAdhesionCoefficient;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.ComponentAdhesionCoefficient: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Uses the same double equality as Mass, so NaN and signed zero behave the same
				// way here.
				if (_fieldComponentAdhesionCoefficient.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// Follows the shared order: the server call, then the rollback entry
							// with the old coefficient, then the local field.
							GetChannel().set_ComponentAdhesionCoefficient(OID, (double)value);
							RollbackManager.Set(_fieldComponentAdhesionCoefficient, PropertyId.NozzleType_ComponentAdhesionCoefficient, this);
							_fieldComponentAdhesionCoefficient = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:double ComponentAdhesionCoefficient: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for DpMomentOfInertia
		/// </summary>
		/// <remarks>
		///   Moment of inertia of the nozzle type relative to the Z-Axis used to parameterize the DP Axis drive controller.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		[Documentation("Moment of inertia of the nozzle type relative to the Z-Axis used to parameterize the DP Axis drive controller.")]
		public double DpMomentOfInertia
		{
			get
			{
				return _fieldDpMomentOfInertia;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.DpMomentOfInertia: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// A repeated identical value returns here before any server traffic, as in the
				// other setters.
				if (_fieldDpMomentOfInertia.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The channel call carries the OID with the new double; if it throws,
							// the counter handling below decides whether another attempt is made.
							GetChannel().set_DpMomentOfInertia(OID, (double)value);
							RollbackManager.Set(_fieldDpMomentOfInertia, PropertyId.NozzleType_DpMomentOfInertia, this);
							_fieldDpMomentOfInertia = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:double DpMomentOfInertia: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for RotationSymetryAxisAngle
		/// </summary>
		/// <remarks>
		///   Defines the symmetry of the nozzle cross section: 0- and gt;Rotation symmetric(circle); 90 each 90 degrees the symmetry appears (e.g. square); 180 each 180 degrees appears the symmetry (mirror symmetric); 360 asymmetrical.
		/// </remarks>
		[Model(true)]
		[DefaultValue(RotationSymetryAxisAngle.Axis_180)]
		[Documentation("Defines the symmetry of the nozzle cross section: 0- and gt;Rotation symmetric(circle); 90 each 90 degrees the symmetry appears (e.g. square); 180 each 180 degrees appears the symmetry (mirror symmetric); 360 asymmetrical.")]
		public RotationSymetryAxisAngle RotationSymetryAxisAngle
		{
			get
			{
				return _fieldRotationSymetryAxisAngle;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.RotationSymetryAxisAngle: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Enum values compare by their underlying value, so reassigning the same
				// RotationSymetryAxisAngle member is a no-op.
				if (_fieldRotationSymetryAxisAngle.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The enum goes over the channel as its underlying integer through the
							// _Int variant of the setter. The local field and the rollback entry
							// keep the enum type itself.
							GetChannel().set_RotationSymetryAxisAngle_Int(OID, (int)value);
							RollbackManager.Set(_fieldRotationSymetryAxisAngle, PropertyId.NozzleType_RotationSymetryAxisAngle, this);
							_fieldRotationSymetryAxisAngle = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							// The log text names the enum type with its ProxyBizTypes prefix; the
							// rethrow that follows is the same as in the other setters.
							Logger.DoLog("NozzleType:ProxyBizTypes.RotationSymetryAxisAngle RotationSymetryAxisAngle: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for IdScan
		/// </summary>
		/// <remarks>
		///   Switches the nozzle Id scanning on and off.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Switches the nozzle Id scanning on and off.")]
		public bool IdScan
		{
			get
			{
				return _fieldIdScan;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.IdScan: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Same no-op check as the other bool properties: flipping IdScan to its current
				// state causes no server call.
				if (_fieldIdScan.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The bool is passed without a cast, but the sequence and the retry
							// handling match the other setters.
							GetChannel().set_IdScan(OID, value);
							RollbackManager.Set(_fieldIdScan, PropertyId.NozzleType_IdScan, this);
							_fieldIdScan = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:bool IdScan: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for ScanId
		/// </summary>
		/// <remarks>
		///   Specified Id, which is used for the nozzle id scan on the station.
		/// </remarks>
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[RangeValue(0, 999999)]
		[Documentation("Specified Id, which is used for the nozzle id scan on the station.")]
		public int ScanId
		{
			get
			{
				return _fieldScanId;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.ScanId: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Equality on int makes reassigning the current ScanId a no-op.
				if (_fieldScanId.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// The int is sent as given. The setter does not check it against the 0
							// to 999999 range attribute above, so any value that reaches this line
							// goes to the server.
							GetChannel().set_ScanId(OID, value);
							RollbackManager.Set(_fieldScanId, PropertyId.NozzleType_ScanId, this);
							// The local ScanId changes only after the server call has returned and
							// the rollback entry holds the previous id.
							_fieldScanId = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:int ScanId: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for ExternalLinks
		/// </summary>
		/// <remarks>
		///   Collection which contains references to external documents.
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Collection)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Documentation("Collection which contains references to external documents.")]
		public ListProxy<ExternalLink> ExternalLinks
		{
			get
			{
				// Returns the held collection without a server call; with no setter, the list
				// instance itself cannot be swapped through this property.
				return _fieldExternalLinks;
			}
		}

		/// <summary>
		///   Documentation for Supports03015
		/// </summary>
		/// <remarks>
		///   Marks a Nozzle Type as part of the 03015 advanced technology
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Marks a Nozzle Type as part of the 03015 advanced technology")]
		public bool Supports03015
		{
			get
			{
				return _fieldSupports03015;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.Supports03015: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Follows the same early-return rule as Supports01005, so the two technology flags
				// are written independently of each other.
				if (_fieldSupports03015.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// Only this flag is written; nothing here reads or changes
							// Supports01005 or any other property.
							GetChannel().set_Supports03015(OID, (bool)value);
							RollbackManager.Set(_fieldSupports03015, PropertyId.NozzleType_Supports03015, this);
							_fieldSupports03015 = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:bool Supports03015: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <summary>
		///   Documentation for HasAdvancedSettings
		/// </summary>
		/// <remarks>
		///   Specifies if the nozzle type has a set of advanced setting parameters
		/// </remarks>
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(false)]
		[Documentation("Specifies if the nozzle type has a set of advanced setting parameters")]
		public bool HasAdvancedSettings
		{
			get
			{
				return _fieldHasAdvancedSettings;
			}
			set
			{
				if (IsResourceObject)
				{
					Logger.DoLog("NozzleType.HasAdvancedSettings: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.Error);
					return;
				}
				// Repeating the current value skips the whole transaction, as in every other
				// setter in this class.
				if (_fieldHasAdvancedSettings.Equals(value))
				{
					return;
				}
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					int num = 0;
					while (num < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref num);
								continue;
							}
							// Setting the flag sends only this boolean; no other property is
							// written in the same transaction.
							GetChannel().set_HasAdvancedSettings(OID, (bool)value);
							RollbackManager.Set(_fieldHasAdvancedSettings, PropertyId.NozzleType_HasAdvancedSettings, this);
							_fieldHasAdvancedSettings = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex2)
						{
							ReliableChannelHelper.HandleCommunicationError(ref num, ex2, SessionInstance);
						}
						catch (Exception ex3)
						{
							Logger.DoLog("NozzleType:bool HasAdvancedSettings: Got exception!", Logger.LogLevel.Warn, ex3);
							throw;
						}
					}
					// As in every setter here, Commit is reached after a successful break or after
					// the attempts run out. An exception rethrown from the generic catch never
					// gets here.
					transactionScope.Commit();
				}
			}
		}

		#endregion
	}
}
