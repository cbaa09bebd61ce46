/*
 * Gives the tray reserve type proxy its remote operations and its reactions to server
 * notifications. GetOffsetZeroPoint, SetOffsetZeroPoint and CalculateMargins each open a
 * TransactionScope on the session, call the ITrayReserveType service channel by OID inside a retry
 * loop, and then commit. In that loop, CommunicationException and SocketException are handed to
 * ReliableChannelHelper. The Process*Notification methods write create, delete and update
 * notifications into the cached fields and sub-object collections, and pass ids they don't handle
 * to the OnCustom* hooks. The Find and GetChild methods wrap Internal* helpers with logging, and
 * each public method logs any exception raised inside its try block and rethrows it.
 */
using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.ServiceModel;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Class TrayReserveType

	/// <summary>
	/// SPI-Proxy for :TrayReserveType
	/// <para>
	/// Path: Backend\Reserve Lists\TrayReserveType.cs
	/// </para>
	/// </summary>
	public sealed partial class TrayReserveType : ServerObjectBase, IReserveType, IProxy
	{

		#region Public Methods


		#region Public GetterSetterFunctions

		/// <summary>
		/// Reads both offsets in one service call. The channel writes into locals passed by ref,
		/// and pdX and pdY are set from those locals only after the retry loop ends. If the
		/// attempts run out with no successful call and no exception, both stay 0 and the scope is
		/// still committed.
		/// </summary>
		public void GetOffsetZeroPoint(out double pdX, out double pdY)
		{
			try
			{
				double outVarPdX = 0;
				double outVarPdY = 0;

				pdX = 0;
				pdY = 0;

				// Opening the scope before the loop keeps every retry attempt inside one scope.
				// Commit is reached only if no exception leaves the loop; otherwise the using
				// block disposes the scope without committing.
				using (var ts = new TransactionScope(SessionInstance))
				{
					// The loop has no increment: retryAttempts changes only through the ref
					// argument given to ReliableChannelHelper. The loop therefore ends on a
					// successful call (break) or once the helper has raised the count to
					// MaxNumberOfRetryAttempts. With a maximum of 0 or less the channel is never
					// called.
					for (var retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							// While the service is marked dead, an attempt is spent on
							// ForceCheckAlive instead of the remote call. During session
							// initialization the call goes through even if the service is not
							// marked alive.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else
							{
								// OID identifies this object on the service side; both results
								// come back through the ref locals, not a return value.
								GetChannel().GetOffsetZeroPoint(OID, ref outVarPdX, ref outVarPdY);
								// A completed call marks the service alive again, so later calls
								// on this session skip the alive check.
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							// Only communication and socket failures feed the retry logic. Any
							// other exception leaves the loop at once, skips Commit and reaches
							// the outer catch.
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}

					pdX = outVarPdX;
					pdY = outVarPdY;

					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				// Any exception from the scope or the loop is logged here and rethrown with a bare
				// throw, which keeps the original stack trace for the caller.
				Logger.DoLog("TrayReserveType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Sends both offsets in one call. The local copies are what the retry loop sends, and the
		/// business-rule hook receives the original arguments, which hold the same values.
		/// </summary>
		public void SetOffsetZeroPoint(double dX, double dY)
		{
			try
			{
				var inVarDX = dX;
				var inVarDY = dY;

				using (var ts = new TransactionScope(SessionInstance))
				{
					for (var retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else
							{
								// Unlike the getter, nothing comes back from the channel; the new
								// offsets reach this proxy's cached fields only through
								// ProcessUpdateNotification.
								GetChannel().SetOffsetZeroPoint(OID, inVarDX, inVarDY);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}

					ts.Commit();
				}

				// Runs only after the scope has been committed and disposed, and only when no
				// exception left it.
				OnSetOffsetZeroPointBusinessRuleCheck(dX, dY);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.SetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// Uses the same transaction and retry pattern as the offset methods, with OID as the only
		/// argument and no result.
		/// </summary>
		public void CalculateMargins()
		{
			try
			{
				using (var ts = new TransactionScope(SessionInstance))
				{
					for (var retryAttempts = 0; retryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
							}
							else
							{
								GetChannel().CalculateMargins(OID);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
						}
					}

					ts.Commit();
				}
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.CalculateMargins(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}

		}

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// Looks up the typed channel from SessionManager by contract name and session on every
		/// call, so each retry attempt asks for the channel again.
		/// </summary>
		private Contracts.Service.Business.Objects.ITrayReserveType GetChannel()
		{
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ITrayReserveType>("ITrayReserveType", SessionInstance);
		}

		/// <summary>
		/// Explicit IProxy member that hands out the result of GetChannel rather than this object.
		/// </summary>
		object IProxy.GetProxy() { return GetChannel(); }

		#endregion

		#region Internal Methods

		/// <summary>
		/// Routes a create notification by the association id cast from AID_Int. Collection-valued
		/// associations forward the notification to their collection, and unmatched ids go to
		/// OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch ((AssociationId)(notificationCreate.AID_Int))
			{

				case AssociationId.TrayReserveType_m_spFiducials:
					_fieldFiducials.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.TrayReserveType_m_spReceptacleMatrix:
					// ReceptacleMatrix is a single reference, so an object is created only when
					// the field is empty or holds OID 0. A repeated notification for an already
					// loaded matrix leaves the existing one in place.
					if (_fieldReceptacleMatrix == null || _fieldReceptacleMatrix.OID == 0)
						_fieldReceptacleMatrix = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<ReceptacleMatrix>(SessionInstance, notificationCreate, this);
					break;
				case AssociationId.TrayReserveType_m_spComments:
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.TrayReserveType_m_spAssignedTrayFeederTypes:
					_fieldAssignedTrayFeederTypes.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.TrayReserveType_m_spExternalLinks:
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.TrayReserveType_m_spPickUpPlaceYRules:
					_fieldPickUpPlaceYRules.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Checks each association in a fixed order and stops at the first one that owns the OID,
		/// returning true. A false result can come only from the custom hook, after nothing else
		/// matched. For example, an OID equal to the DefaultFeederType's OID is compared only after
		/// the fiducial, matrix and comment checks have returned false.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldFiducials.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldReceptacleMatrix != null)
				if (_fieldReceptacleMatrix.OID == nDeleteSubObjectOid)
				{
					// A single reference is detached from ServerParentNamed, when there is one,
					// before the field is cleared. With no parent, only the field is cleared.
					if (ServerParentNamed != null)
						ServerParentNamed.RemoveSubObject(_fieldReceptacleMatrix);
					_fieldReceptacleMatrix = null;
					return true;
				}
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			// DefaultFeederType is handled here although the create switch has no case for it; its
			// value is set through update notifications instead.
			if (_fieldDefaultFeederType != null)
				if (_fieldDefaultFeederType.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
						ServerParentNamed.RemoveSubObject(_fieldDefaultFeederType);
					_fieldDefaultFeederType = null;
					return true;
				}
			if (_fieldAssignedTrayFeederTypes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldPickUpPlaceYRules.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet in order. NewValue is cast to the field's type, so a packet whose
		/// boxed value doesn't match that type throws InvalidCastException and the remaining
		/// packets are not applied.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				var version = packet.Version;
				switch ((PropertyId)(packet.PropertyId_Int))
				{
					case PropertyId.TrayReserveType_ReceptacleMatrix:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldReceptacleMatrix, (ReceptacleMatrix)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_UsersFirstReceptacle:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldUsersFirstReceptacle, (UsersFirstReceptacle)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_FirstReceptacleLocationX:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldFirstReceptacleLocationX, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_FirstReceptacleLocationY:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldFirstReceptacleLocationY, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_AsymmetricDefaultMarginX:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldAsymmetricDefaultMarginX, (MarginX)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_AsymmetricDefaultMarginY:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldAsymmetricDefaultMarginY, (MarginY)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_AsymmetricMargins:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldAsymmetricMargins, (bool)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_BaseTypeID:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldBaseTypeID, (ResourceIDs)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_DefaultFeederType:
						// DefaultFeederType is held as an object reference but the packet carries
						// an int, so it goes through SetVersionAndUpdateInterface instead of a
						// direct cast to the field's type.
						SetVersionAndUpdateInterface((PropertyId)packet.PropertyId_Int, version, ref _fieldDefaultFeederType, (int)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_IncompleteTrayDescription:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldIncompleteTrayDescription, (bool)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_OverallHeight:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldOverallHeight, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_Species:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldSpecies, (ReserveSpecies)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_PickUpPlaceY:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldPickUpPlaceY, (PickUpPlaceY)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_CycleTime:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldCycleTime, (int)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_HeadWaitTime:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldHeadWaitTime, (int)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_SizeX:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldSizeX, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_SizeY:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldSizeY, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_OffsetZeroPointX:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldOffsetZeroPointX, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_OffsetZeroPointY:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldOffsetZeroPointY, (double)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_Color:
						// Color is the only property read from ColorValue instead of NewValue, and
						// it is assigned directly with no version handling.
						_fieldColor = packet.ColorValue;
						break;
					case PropertyId.TrayReserveType_ConsiderComponentHeight:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldConsiderComponentHeight, (bool)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_DefaultFeederSpeedProfile:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldDefaultFeederSpeedProfile, (int)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_PickUpPlaceX:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldPickUpPlaceX, (PickUpPlaceX)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_NIndexFirstReceptacle:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldNIndexFirstReceptacle, (int)packet.NewValue);
						break;
					case PropertyId.TrayReserveType_MIndexFirstReceptacle:
						SetVersionAndUpdate((PropertyId)packet.PropertyId_Int, version, ref _fieldMIndexFirstReceptacle, (int)packet.NewValue);
						break;
					default:
						// Unknown property ids go to the custom hook one packet at a time, and the
						// loop continues with the next packet.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		/// <summary>
		/// Wraps InternalFindObject with logging. The start message depends on the debug level, but
		/// the finally block logs the outcome on every call. After an exception retVal is still
		/// null, so the log reports the object as not found before the exception propagates.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
			try
			{
				retVal = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retVal != null)
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, this);
				else
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
			}
			return retVal;
		}

		/// <summary>
		/// Same logging wrapper around InternalFindObjectDeep, with the same not-found log when an
		/// exception is thrown.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
			try
			{
				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retVal != null)
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, this);
				else
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
			}
			return retVal;
		}

		/// <summary>
		/// The null check sits before the try, so an ArgumentNullException isn't logged as an
		/// error. It also guarantees that the finally block can read dictServerObjects.Count.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Count covers every entry in the dictionary, including any the caller added
				// before this call.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Like GetChildServerObjects, it rejects null before the try, but it logs nothing on
		/// success.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same logging wrapper around InternalFindServerObject, looked up by server object id.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
			try
			{
				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (retVal != null)
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, this);
				else
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
			}
			return retVal;
		}

		/// <summary>
		/// Wraps InternalIsReferencedInHierarchy. When an exception is thrown, retVal keeps its
		/// initial false, so the finally log reports false before the exception propagates.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool retVal = false;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
			try
			{
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("TrayReserveType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this);
			}
			return retVal;
		}

		#endregion
	}
	#endregion
}
