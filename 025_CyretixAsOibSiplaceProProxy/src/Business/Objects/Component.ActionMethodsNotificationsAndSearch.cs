/*
 * Component proxy members that forward action and retrieval calls to the remote component service,
 * keep cached fields in step with notifications the server sends, and wrap lookups in the object
 * hierarchy with logging. Each service call runs inside a TransactionScope on SessionInstance and
 * retries through ReliableChannelHelper until a call succeeds or the retry limit is reached.
 * Success sets SessionInstance.IsServiceAlive, which later calls read to decide whether to call
 * the service or probe it first. Create, delete and update notifications are matched to the cached
 * association or property fields, and any case not matched goes to an OnCustom* hook. The Find*,
 * GetChild* and IsReferencedInHierarchy overrides call their Internal* counterparts, log what they
 * return, and log and rethrow any exception.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class Component : ServerObjectBase, IRestrictionObjectBase
	{
		/// <summary>
		/// <see cref="IComponent.SetActionPropertyValue_Int"/>
		/// </summary>
		public void SetActionPropertyValue(COProperties ActionPropertyValue)
		{
			try
			{
				// The service contract takes the action property as a plain int, so the enum is
				// cast before it is sent.
				int enumAsInt = (int) ActionPropertyValue;
				// The scope is opened on the session before the retry loop, so every attempt and
				// the commit belong to the same transaction scope.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetryAttempts = 0;
					// Only the break after a successful call or the helpers raise the loop's exit
					// condition. They receive the counter by ref and must advance it, or a service
					// that stays down keeps this loop running.
					while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// When the session marks the service as down and is not initializing,
							// this pass only probes the connection and does not send the call.
							// During initialization the call is sent even if the service is marked
							// down.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
							}
							else
							{
								GetChannel().SetActionPropertyValue_Int(OID, enumAsInt);
								// A successful call marks the service alive, so the next call goes
								// straight to the channel and skips the probe.
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							// Communication and socket failures are both passed to the same
							// helper, which updates the retry counter. Any other exception leaves
							// the loop and reaches the outer catch.
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, se, SessionInstance);
						}
					}
					// Commit runs once the loop ends, whether that happened through the break or
					// through the retry counter reaching its limit.
					scope.Commit();
				}
				// The business rule hook runs after the scope has been committed and disposed, and
				// it receives the enum value, not the int sent to the service.
				OnSetActionPropertyValue_IntBusinessRuleCheck(ActionPropertyValue);
			}
			catch (Exception ex)
			{
				// The exception is logged under the service operation's name and then rethrown
				// with a bare throw, so the caller keeps the original stack trace.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.SetActionPropertyValue_Int(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		/// <summary>
		/// <see cref="IComponent.UnsetActionPropertyValue_Int"/>
		/// </summary>
		public void UnsetActionPropertyValue(COProperties ActionPropertyValue)
		{
			try
			{
				// Same pattern as SetActionPropertyValue, but it calls the service's unset
				// operation and then the unset business rule hook.
				int enumAsInt = (int) ActionPropertyValue;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetryAttempts = 0;
					while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
							}
							else
							{
								// Sends only the OID and the int action value. The local cached
								// action properties field is not changed here; it changes only
								// when an update notification arrives.
								GetChannel().UnsetActionPropertyValue_Int(OID, enumAsInt);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				// Runs only if no exception escaped the scope. Any exception skips this hook and
				// goes to the logging catch.
				OnUnsetActionPropertyValue_IntBusinessRuleCheck(ActionPropertyValue);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.UnsetActionPropertyValue_Int(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		/// <summary>
		/// <see cref="IComponent.ToggleActionPropertyValue_Int"/>
		/// </summary>
		public void ToggleActionPropertyValue(COProperties ActionPropertyValue)
		{
			try
			{
				// Same retry and commit sequence as set and unset. The service is asked to toggle
				// the value, so the proxy never needs to read the current value first.
				int enumAsInt = (int) ActionPropertyValue;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetryAttempts = 0;
					while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
							}
							else
							{
								GetChannel().ToggleActionPropertyValue_Int(OID, enumAsInt);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, se, SessionInstance);
						}
					}
					scope.Commit();
				}
				// Called with the original enum so the hook can check rules against the typed
				// property value.
				OnToggleActionPropertyValue_IntBusinessRuleCheck(ActionPropertyValue);
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.ToggleActionPropertyValue_Int(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		/// <summary>
		/// <see cref="IComponent.RetrieveEffectiveTapeFeederPitch"/>
		/// </summary>
		public Int32 RetrieveEffectiveTapeFeederPitch(TapeFixedReserveType pTapeFixedReserveType)
		{
			try
			{
				// A null reserve type is sent as a null int?, so the service receives no
				// reference. Otherwise its OID is sent; a reserve type with OID 42 becomes new
				// int?(42).
				int? p_pTapeFixedReserveType = (pTapeFixedReserveType != null) ? new int?(pTapeFixedReserveType.OID) : default(int?);
				// Starting at 0 gives returnValue a defined value even when no attempt reached the
				// service before the retry limit.
				Int32 resultValue = 0;
				Int32 returnValue;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetryAttempts = 0;
					while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
							}
							else
							{
								resultValue = GetChannel().RetrieveEffectiveTapeFeederPitch(OID, p_pTapeFixedReserveType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, se, SessionInstance);
						}
					}
					// The result is copied to returnValue inside the scope, before Commit, and
					// returned only after the scope has been disposed.
					returnValue = resultValue;
					scope.Commit();
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.RetrieveEffectiveTapeFeederPitch(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		/// <summary>
		/// <see cref="IComponent.RetrieveFeederOffsetForAlternativeComponentShape"/>
		/// </summary>
		public FeederOffset RetrieveFeederOffsetForAlternativeComponentShape(ComponentShape spComponentShape)
		{
			try
			{
				// Null shape maps to a null id, exactly as the reserve type argument does in
				// RetrieveEffectiveTapeFeederPitch.
				int? p_spComponentShape = (spComponentShape != null) ? new int?(spComponentShape.OID) : default(int?);
				FeederOffset returnValue = null;
				// Holds the raw contract data object returned by the service. It stays null if no
				// attempt succeeded.
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset resultValue = null;
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					int numRetryAttempts = 0;
					while (numRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref numRetryAttempts);
							}
							else
							{
								resultValue = GetChannel().RetrieveFeederOffsetForAlternativeComponentShape(OID, p_spComponentShape);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref numRetryAttempts, se, SessionInstance);
						}
					}
					// A null service result is not wrapped, and the method returns null.
					if (resultValue != null)
					{
						// Wraps the contract data in the proxy FeederOffset through
						// ObjectInstanceHelper, passing this component as its owner, so callers
						// get a proxy object and not the raw contract type.
						returnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FeederOffset, FeederOffset>(SessionInstance, resultValue, this, true);
					}
					scope.Commit();
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.RetrieveFeederOffsetForAlternativeComponentShape(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		// service proxy
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponent GetChannel()
		{
			// Each call fetches the channel for the "IComponent" contract from SessionManager for
			// this session. No channel is stored on the component itself.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IComponent>("IComponent", SessionInstance);
		}

		/// <summary>
		/// Explicit IProxy implementation, so code holding only the interface gets the same channel
		/// the action methods use.
		/// </summary>
		object Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}


		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id is sent as an int and cast to AssociationId so the switch can
			// match it to the field that owns the new sub-object.
			switch ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int)
			{
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.Component_m_spBarcodes:
					// Collection associations hand the notification to their collection field,
					// which adds the new element.
					_fieldBarcodes.ProcessCreateNotification(notificationCreate);
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.Component_m_spReserveTypes:
					_fieldReserveTypes.ProcessCreateNotification(notificationCreate);
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.Component_m_spComments:
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.Component_m_spExternalLinks:
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.Component_m_spAlternativeComponentShapeDefinitions:
					// Alternative shape definitions are held in a single field, not a collection.
					// A wrapper is created only when the field is empty or still has OID 0, so an
					// existing object with a real OID is kept.
					if (_fieldAlternativeComponentShapeDefinitions == null || (_fieldAlternativeComponentShapeDefinitions.OID == 0))
					{
						_fieldAlternativeComponentShapeDefinitions = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<AlternativeComponentShapeDefinitions>(SessionInstance, notificationCreate, this);
					}
					break;
				default:
					// Associations this class does not handle go to the custom hook, so
					// notifications for unmatched associations are passed on to it.
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Looks for the deleted OID in a fixed order: collections first, then each
		/// single-reference field. The first match stops the search and returns true.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldBarcodes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if (_fieldReserveTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			// Each single-reference field is checked for null before its OID is compared, since an
			// unloaded or cleared reference is null.
			if (_fieldDefaultReserveType != null)
			{
				if (_fieldDefaultReserveType.OID == nDeleteSubObjectOid)
				{
					// The object is removed from the named server parent when there is one. The
					// field is cleared either way, so the component no longer holds a deleted
					// object.
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldDefaultReserveType);
					}
					_fieldDefaultReserveType = null;
					return true;
				}
			}
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			if (_fieldAlternativeComponentShapeDefinitions != null)
			{
				if (_fieldAlternativeComponentShapeDefinitions.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldAlternativeComponentShapeDefinitions);
					}
					_fieldAlternativeComponentShapeDefinitions = null;
					return true;
				}
			}
			if (_fieldEffectiveDefaultReserveType != null)
			{
				if (_fieldEffectiveDefaultReserveType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldEffectiveDefaultReserveType);
					}
					_fieldEffectiveDefaultReserveType = null;
					return true;
				}
			}
			if (_fieldEffectiveDefaultFeederType != null)
			{
				if (_fieldEffectiveDefaultFeederType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldEffectiveDefaultFeederType);
					}
					_fieldEffectiveDefaultFeederType = null;
					return true;
				}
			}
			if (_fieldDefaultFeederType != null)
			{
				if (_fieldDefaultFeederType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType);
					}
					_fieldDefaultFeederType = null;
					return true;
				}
			}
			// No field here held the OID, so the custom hook decides the result, and false from it
			// tells the caller this component did not own the sub-object.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// One update can carry several packets. Each packet has a property id, a version and a
			// boxed new value, and each is applied in order.
			foreach (var notificationElement in notificationUpdate.Packets)
			{
				// The packet version is passed with the new value to SetVersionAndUpdate, which
				// decides how the version affects the cached field.
				int iVersion = notificationElement.Version;

				switch ((PropertyId)notificationElement.PropertyId_Int)
				{
					case PropertyId.Component_ActionProperties:
						// NewValue is unboxed with an explicit cast. If the boxed type does not
						// match, such as a long sent for an Int32 property, the cast throws
						// InvalidCastException and the remaining packets are skipped.
						this.SetVersionAndUpdate(PropertyId.Component_ActionProperties, iVersion, ref _fieldActionProperties, ((System.Int32)notificationElement.NewValue));
						break;
					case PropertyId.Component_MaxSetupCount:
						this.SetVersionAndUpdate(PropertyId.Component_MaxSetupCount, iVersion, ref _fieldMaxSetupCount, ((System.Int32)notificationElement.NewValue));
						break;
					case PropertyId.Component_ComponentsPerReel:
						this.SetVersionAndUpdate(PropertyId.Component_ComponentsPerReel, iVersion, ref _fieldComponentsPerReel, ((System.Int32)notificationElement.NewValue));
						break;
					case PropertyId.Component_ValidationMode:
						this.SetVersionAndUpdate(PropertyId.Component_ValidationMode, iVersion, ref _fieldValidationMode, ((ValidationMode)notificationElement.NewValue));
						break;
					case PropertyId.Component_RejectFeeder:
						this.SetVersionAndUpdate(PropertyId.Component_RejectFeeder, iVersion, ref _fieldRejectFeeder, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_DippingActive:
						this.SetVersionAndUpdate(PropertyId.Component_DippingActive, iVersion, ref _fieldDippingActive, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_NumberOfRepicks:
						this.SetVersionAndUpdate(PropertyId.Component_NumberOfRepicks, iVersion, ref _fieldNumberOfRepicks, ((System.Int32)notificationElement.NewValue));
						break;
					case PropertyId.Component_DefaultReserveTypeRef:
						// The default reserve type arrives as an Int32 id, not an object, so the
						// interface variant of the update resolves it into the cached reference
						// field.
						this.SetVersionAndUpdateInterface(PropertyId.Component_DefaultReserveTypeRef, iVersion, ref _fieldDefaultReserveType, ((Int32) notificationElement.NewValue));
						break;
					case PropertyId.Component_Pitch:
						this.SetVersionAndUpdate(PropertyId.Component_Pitch, iVersion, ref _fieldPitch, ((System.Int32)notificationElement.NewValue));
						break;
					case PropertyId.Component_ComponentType:
						this.SetVersionAndUpdate(PropertyId.Component_ComponentType, iVersion, ref _fieldComponentType, ((ComponentType)notificationElement.NewValue));
						break;
					case PropertyId.Component_ShortageTracking:
						this.SetVersionAndUpdate(PropertyId.Component_ShortageTracking, iVersion, ref _fieldShortageTracking, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_OrientationCheckByOperator:
						this.SetVersionAndUpdate(PropertyId.Component_OrientationCheckByOperator, iVersion, ref _fieldOrientationCheckByOperator, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_MeasurePickupPositionPerPick:
						this.SetVersionAndUpdate(PropertyId.Component_MeasurePickupPositionPerPick, iVersion, ref _fieldMeasurePickupPositionPerPick, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_ScanIndividualBarcode:
						this.SetVersionAndUpdate(PropertyId.Component_ScanIndividualBarcode, iVersion, ref _fieldScanIndividualBarcode, ((System.Boolean)notificationElement.NewValue));
						break;
					case PropertyId.Component_AlternativeComponentShapeDefinitions:
						// This property is cast straight to the object type, unlike the reference
						// properties, which arrive as ids.
						this.SetVersionAndUpdate(PropertyId.Component_AlternativeComponentShapeDefinitions, iVersion, ref _fieldAlternativeComponentShapeDefinitions, ((AlternativeComponentShapeDefinitions)notificationElement.NewValue));
						break;
					case PropertyId.Component_ComponentShapeRef:
						// The shape reference uses the reference variant, which is given both the
						// cached shape field and its stored id field along with the new id.
						this.SetVersionAndUpdateReference(PropertyId.Component_ComponentShapeRef, iVersion, ref _fieldComponentShape, _fieldComponentShapeId, ((System.Int32)notificationElement.NewValue));
						break;
					default:
						// Unknown property ids are passed to the custom hook and not dropped, so
						// any property not matched above reaches it.
						OnCustomProcessUpdateNotification(notificationElement);
						break;
				}
			}
		}

		public override Architecture.Interfaces.IObject FindObject(int nOid)
		{
			// The start message is written only when debug logging is on, but the result message
			// in finally is written every time.
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
			Architecture.Interfaces.IObject resultObject = null;
			try
			{
				// All search logic is in InternalFindObject. This wrapper only adds logging and
				// the log-and-rethrow pattern.
				resultObject = InternalFindObject(nOid);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.FindObject(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
			finally
			{
				// Also runs after an exception. resultObject is then still null, so the log
				// reports that the object was not found before the exception continues to the
				// caller.
				if (resultObject != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, resultObject.GetType().Name, ToString());
				else
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
			}

			return resultObject;
		}

		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
			Architecture.Interfaces.IObject resultObject = null;
			try
			{
				// Unlike FindObject, the search is done by InternalFindObjectDeep. The logging and
				// exception handling around it are the same.
				resultObject = InternalFindObjectDeep(nOid);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.FindObjectDeep(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
			finally
			{
				if (resultObject != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, resultObject.GetType().Name, ToString());
				else
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
			}

			return resultObject;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before any other work because the finally block reads
			// dictServerObjects.Count. Without it, a null argument would end in a
			// NullReferenceException from the logging.
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
			try
			{
				// Results are added to the caller's dictionary, not returned, so objects already
				// in it before the call are included in the count logged below.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.GetChildServerObjects(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
			finally
			{
				// The logged count is the dictionary's total size after the call, even when an
				// exception stopped the collection partway.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			// The caller supplies the list, and InternalGetChildSubObjects adds this component's
			// sub-objects to it. A null list is rejected up front.
			if (childObjects == null) throw new System.ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.GetChildSubObjects(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
		}

		public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
			Architecture.Interfaces.IObject resultObject = null;
			try
			{
				// Looks up by server object id, handled by InternalFindServerObject, with the same
				// logging wrapper as FindObject.
				resultObject = InternalFindServerObject(nServerObjectId);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.FindServerObject(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
			finally
			{
				if (resultObject != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, resultObject.GetType().Name, ToString());
				else
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
			}

			return resultObject;
		}

		public override bool IsReferencedInHierarchy(int nOid)
		{
			if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
			// Defaults to false, so if InternalIsReferencedInHierarchy throws, the finally log
			// reports false before the exception continues to the caller.
			bool resultObject = false;
			try
			{
				resultObject = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Component.IsReferencedInHierarchy(): Got exception!",
								Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception, ex);
				throw;
			}
			finally
			{
				// Logged on every call, not only when debug logging is enabled, because this line
				// is not guarded by IsDebugEnabled.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, resultObject, ToString());
			}

			return resultObject;
		}
	}
}
