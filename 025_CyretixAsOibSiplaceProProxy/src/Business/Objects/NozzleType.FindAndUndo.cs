/*
 * Looks up objects by id inside a nozzle type's own subtree and reverses single property edits for
 * undo. FindServerObject and IsReferencedInHierarchy are logging wrappers around internal
 * versions; on any exception they log it and rethrow. InternalFindObjectDeep and
 * InternalFindServerObject first compare this object's OID, then search five child fields in a
 * fixed order, then fall back to an overridable hook, so the first match in that order wins.
 * IUndo.Undo takes the first property of an undo operation, puts its stored value into the
 * matching field, and writes the value it replaced back into that property.
 */
using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Drawing;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class NozzleType : ServerObjectBase, 
		Interfaces.ICustomizableResourceObject,
		IUndo,
		System.Runtime.Serialization.IDeserializationCallback
	{
		#region services
		/// <summary>
		/// Delegates the search to InternalFindServerObject and adds logging only. The start
		/// message is written only when debug logging is enabled, but the finally block logs the
		/// outcome on every call.
		/// </summary>
		public override IObject FindServerObject( int nServerObjectId )
		{
			// Starts as null so that if InternalFindServerObject throws, the finally block sees
			// null and logs "did not find" before the exception leaves the method.
			IObject objectFound = null;

			if( Logger.IsDebugEnabled )
			{
				Logger.DoLog( "Starting {1}:FindServerObject({0})", nServerObjectId, ToString() );
			}

			try
			{
				objectFound = InternalFindServerObject( nServerObjectId );
			}
			catch( Exception ex )
			{
				Logger.DoLog( "NozzleType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex );
				// A bare throw rethrows the same exception with its original stack trace, so
				// callers see the failure from the internal search and not from this wrapper.
				throw;
			}
			finally
			{
				// Runs after a normal return and also after the rethrow above, so a failed search
				// also produces a result line in the log.
				if( objectFound != null )
				{
					Logger.DoLog( "{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, objectFound.GetType().Name, ToString() );
				}
				else
				{
					Logger.DoLog( "{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString() );
				}
			}

			return objectFound;
		}
		/// <summary>
		/// Wrapper around InternalIsReferencedInHierarchy with the same logging pattern as
		/// FindServerObject. The answer comes entirely from the internal method; this method only
		/// logs it and passes it back or rethrows.
		/// </summary>
		public override bool IsReferencedInHierarchy( int nOid )
		{
			// Stays false if the internal call throws, so the finally block then logs "returning:
			// False" even though the exception, not a value, is what the caller receives.
			bool isReferencedInHierarchy = false;

			if( Logger.IsDebugEnabled )
			{
				Logger.DoLog( "Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString() );
			}

			try
			{
				isReferencedInHierarchy = InternalIsReferencedInHierarchy( nOid );
			}
			catch( Exception ex )
			{
				Logger.DoLog( "NozzleType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex );
				throw;
			}
			finally
			{
				// This log line is outside the debug check, so it is written on every call,
				// whatever the outcome.
				Logger.DoLog( "{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferencedInHierarchy, ToString() );
			}

			return isReferencedInHierarchy;
		}
		#endregion

		#region IUndo implementation
		/// <summary>
		/// Reverses one property change by swapping values. The stored value goes into the backing
		/// field, and the field's previous value goes back into the same undo property. Calling
		/// Undo a second time with that property therefore swaps the two values back.
		/// </summary>
		void IUndo.Undo( UndoOperation operation )
		{
			// Only index 0 of the operation is read. The property id chooses the field, and the
			// value is the one to restore.
			UndoProperty oldUndoProperty = operation[0];
			PropertyId nPropId = oldUndoProperty.Id;
			object objVal = oldUndoProperty.Value;

			// Every explicit case follows the same four steps: log the current field value next to
			// the stored one, keep the current value in a local, assign the cast stored value, and
			// put the kept value into objVal. For example, if _fieldMass is 2.5 and the record
			// holds 3.0, then afterwards _fieldMass is 3.0 and objVal is 2.5.
			switch( nPropId )
			{
				// Each assignment below casts from object, which unboxes the value. The stored
				// value must therefore be boxed as exactly the field's type; for example, a boxed
				// int given for a double field raises InvalidCastException.
				case PropertyId.NozzleType_Sort:
					// The first bracketed value is the field before the undo, and the "Orig Value"
					// is the value about to be restored.
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSort + "] Orig Value = [" + objVal + "].", "Undo" );

					// The current value must be kept before the assignment on the next line
					// overwrites the field; without it, the value being undone would be lost.
					object sortNozzleTypeOld = _fieldSort;
					_fieldSort = (NozzleSort)objVal;
					objVal = sortNozzleTypeOld;
					break;
				// Color is a struct, so restoring it copies the whole value. No shared reference
				// remains between the field and the undo record.
				case PropertyId.NozzleType_TypeRingColor:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldTypeRingColor + "] Orig Value = [" + objVal + "].", "Undo" );

					object typeRingColorNozzleTypeOld = _fieldTypeRingColor;
					_fieldTypeRingColor = (Color)objVal;
					objVal = typeRingColorNozzleTypeOld;
					break;
				case PropertyId.NozzleType_SortRingColor:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSortRingColor + "] Orig Value = [" + objVal + "].", "Undo" );

					object sortRingColorNozzleTypeOld = _fieldSortRingColor;
					_fieldSortRingColor = (Color)objVal;
					objVal = sortRingColorNozzleTypeOld;
					break;
				case PropertyId.NozzleType_Material:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMaterial + "] Orig Value = [" + objVal + "].", "Undo" );

					object materialNozzleTypeOld = _fieldMaterial;
					_fieldMaterial = (NozzleMaterial)objVal;
					objVal = materialNozzleTypeOld;
					break;
				case PropertyId.NozzleType_Concave:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldConcave.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object concaveNozzleTypeOld = _fieldConcave;
					_fieldConcave = (bool)objVal;
					objVal = concaveNozzleTypeOld;
					break;
				case PropertyId.NozzleType_ConcaveDiameter:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldConcaveDiameter + "] Orig Value = [" + objVal + "].", "Undo" );

					object concaveDiameterNozzleTypeOld = _fieldConcaveDiameter;
					// Assigns straight to the backing field, not through a property setter, so
					// whatever a setter would normally run is not triggered by this undo.
					_fieldConcaveDiameter = (double)objVal;
					objVal = concaveDiameterNozzleTypeOld;
					break;
				case PropertyId.NozzleType_ConcaveWidth:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldConcaveWidth + "] Orig Value = [" + objVal + "].", "Undo" );

					object concaveWidthNozzleTypeOld = _fieldConcaveWidth;
					_fieldConcaveWidth = (double)objVal;
					objVal = concaveWidthNozzleTypeOld;
					break;
				case PropertyId.NozzleType_FlatDiameter:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldFlatDiameter + "] Orig Value = [" + objVal + "].", "Undo" );

					object flatDiameterNozzleTypeOld = _fieldFlatDiameter;
					_fieldFlatDiameter = (double)objVal;
					objVal = flatDiameterNozzleTypeOld;
					break;
				case PropertyId.NozzleType_VacuumCrossSection:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldVacuumCrossSection + "] Orig Value = [" + objVal + "].", "Undo" );

					object vacuumCrossSectionNozzleTypeOld = _fieldVacuumCrossSection;
					_fieldVacuumCrossSection = (double)objVal;
					objVal = vacuumCrossSectionNozzleTypeOld;
					break;
				case PropertyId.NozzleType_MCNumber:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMCNumber + "] Orig Value = [" + objVal + "].", "Undo" );

					object mCNumberNozzleTypeOld = _fieldMCNumber;
					_fieldMCNumber = (int)objVal;
					objVal = mCNumberNozzleTypeOld;
					break;
				case PropertyId.NozzleType_MaxVacOpen:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMaxVacOpen + "] Orig Value = [" + objVal + "].", "Undo" );

					object maxVacOpenNozzleTypeOld = _fieldMaxVacOpen;
					_fieldMaxVacOpen = (int)objVal;
					objVal = maxVacOpenNozzleTypeOld;
					break;
				case PropertyId.NozzleType_MinVacDiff:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMinVacDiff + "] Orig Value = [" + objVal + "].", "Undo" );

					object minVacDiffNozzleTypeOld = _fieldMinVacDiff;
					_fieldMinVacDiff = (int)objVal;
					objVal = minVacDiffNozzleTypeOld;
					break;
				case PropertyId.NozzleType_CubicVac:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldCubicVac + "] Orig Value = [" + objVal + "].", "Undo" );

					object cubicVacNozzleTypeOld = _fieldCubicVac;
					_fieldCubicVac = (int)objVal;
					objVal = cubicVacNozzleTypeOld;
					break;
				case PropertyId.NozzleType_NonCubicVac:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldNonCubicVac + "] Orig Value = [" + objVal + "].", "Undo" );

					object nonCubicVacNozzleTypeOld = _fieldNonCubicVac;
					_fieldNonCubicVac = (int)objVal;
					objVal = nonCubicVacNozzleTypeOld;
					break;
				case PropertyId.NozzleType_VacTolLeaky:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldVacTolLeaky + "] Orig Value = [" + objVal + "].", "Undo" );

					object vacTolLeakyNozzleTypeOld = _fieldVacTolLeaky;
					_fieldVacTolLeaky = (int)objVal;
					objVal = vacTolLeakyNozzleTypeOld;
					break;
				case PropertyId.NozzleType_VacTolDirty:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldVacTolDirty + "] Orig Value = [" + objVal + "].", "Undo" );

					object vacTolDirtyNozzleTypeOld = _fieldVacTolDirty;
					_fieldVacTolDirty = (int)objVal;
					objVal = vacTolDirtyNozzleTypeOld;
					break;
				case PropertyId.NozzleType_Supports0201:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSupports0201.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object supports0201NozzleTypeOld = _fieldSupports0201;
					_fieldSupports0201 = (bool)objVal;
					objVal = supports0201NozzleTypeOld;
					break;
				case PropertyId.NozzleType_BaseTypeID:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + objVal + "].", "Undo" );

					object baseTypeIDNozzleTypeOld = _fieldBaseTypeID;
					// The stored value must be a boxed ResourceIDs for this cast to succeed.
					_fieldBaseTypeID = (ResourceIDs)objVal;
					objVal = baseTypeIDNozzleTypeOld;
					break;
				case PropertyId.NozzleType_MaxDiameter:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMaxDiameter + "] Orig Value = [" + objVal + "].", "Undo" );

					object maxDiameterNozzleTypeOld = _fieldMaxDiameter;
					_fieldMaxDiameter = (double)objVal;
					objVal = maxDiameterNozzleTypeOld;
					break;
				case PropertyId.NozzleType_RealHeight:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldRealHeight + "] Orig Value = [" + objVal + "].", "Undo" );

					object realHeightNozzleTypeOld = _fieldRealHeight;
					_fieldRealHeight = (double)objVal;
					objVal = realHeightNozzleTypeOld;
					break;
				case PropertyId.NozzleType_CanHandleSmallForces:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldCanHandleSmallForces.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object canHandleSmallForcesNozzleTypeOld = _fieldCanHandleSmallForces;
					_fieldCanHandleSmallForces = (bool)objVal;
					objVal = canHandleSmallForcesNozzleTypeOld;
					break;
				case PropertyId.NozzleType_IsLowForce:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldIsLowForce.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object isLowForceNozzleTypeOld = _fieldIsLowForce;
					_fieldIsLowForce = (bool)objVal;
					objVal = isLowForceNozzleTypeOld;
					break;
				case PropertyId.NozzleType_ForceContactlessPickup:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldForceContactlessPickup.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object forceContactlessPickupNozzleTypeOld = _fieldForceContactlessPickup;
					_fieldForceContactlessPickup = (bool)objVal;
					objVal = forceContactlessPickupNozzleTypeOld;
					break;
				case PropertyId.NozzleType_Supports01005:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSupports01005.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object supports01005NozzleTypeOld = _fieldSupports01005;
					_fieldSupports01005 = (bool)objVal;
					objVal = supports01005NozzleTypeOld;
					break;
				case PropertyId.NozzleType_Mass:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldMass + "] Orig Value = [" + objVal + "].", "Undo" );

					object massNozzleTypeOld = _fieldMass;
					_fieldMass = (double)objVal;
					objVal = massNozzleTypeOld;
					break;
				case PropertyId.NozzleType_ComponentAdhesionCoefficient:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldComponentAdhesionCoefficient + "] Orig Value = [" + objVal + "].", "Undo" );

					object componentAdhesionCoefficientNozzleTypeOld = _fieldComponentAdhesionCoefficient;
					_fieldComponentAdhesionCoefficient = (double)objVal;
					objVal = componentAdhesionCoefficientNozzleTypeOld;
					break;
				case PropertyId.NozzleType_DpMomentOfInertia:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldDpMomentOfInertia + "] Orig Value = [" + objVal + "].", "Undo" );

					object dpMomentOfInertiaNozzleTypeOld = _fieldDpMomentOfInertia;
					_fieldDpMomentOfInertia = (double)objVal;
					objVal = dpMomentOfInertiaNozzleTypeOld;
					break;
				case PropertyId.NozzleType_RotationSymetryAxisAngle:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldRotationSymetryAxisAngle + "] Orig Value = [" + objVal + "].", "Undo" );

					object rotationSymetryAxisAngleNozzleTypeOld = _fieldRotationSymetryAxisAngle;
					// The field is restored from the stored value in the same way as the enum
					// cases above.
					_fieldRotationSymetryAxisAngle = (Types.RotationSymetryAxisAngle)objVal;
					objVal = rotationSymetryAxisAngleNozzleTypeOld;
					break;
				case PropertyId.NozzleType_IdScan:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldIdScan.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object idScanNozzleTypeOld = _fieldIdScan;
					_fieldIdScan = (bool)objVal;
					objVal = idScanNozzleTypeOld;
					break;
				case PropertyId.NozzleType_ScanId:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldScanId + "] Orig Value = [" + objVal + "].", "Undo" );

					object scanIdNozzleTypeOld = _fieldScanId;
					_fieldScanId = (int)objVal;
					objVal = scanIdNozzleTypeOld;
					break;
				case PropertyId.NozzleType_Supports03015:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldSupports03015.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object supports03015NozzleTypeOld = _fieldSupports03015;
					_fieldSupports03015 = (bool)objVal;
					objVal = supports03015NozzleTypeOld;
					break;
				case PropertyId.NozzleType_HasAdvancedSettings:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldHasAdvancedSettings.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object hasAdvancedSettingsNozzleTypeOld = _fieldHasAdvancedSettings;
					_fieldHasAdvancedSettings = (bool)objVal;
					objVal = hasAdvancedSettingsNozzleTypeOld;
					break;
				case PropertyId.NozzleType_IsMechanicalGripper:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldIsMechanicalGripper.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object isMechanicalGripperNozzleTypeOld = _fieldIsMechanicalGripper;
					_fieldIsMechanicalGripper = (bool)objVal;
					objVal = isMechanicalGripperNozzleTypeOld;
					break;
				case PropertyId.NozzleType_NominalHeight:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldNominalHeight + "] Orig Value = [" + objVal + "].", "Undo" );

					object nominalHeightNozzleTypeOld = _fieldNominalHeight;
					_fieldNominalHeight = (double)objVal;
					objVal = nominalHeightNozzleTypeOld;
					break;
				case PropertyId.NozzleType_NozzleMeasureModeVacuum:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldNozzleMeasureModeVacuum + "] Orig Value = [" + objVal + "].", "Undo" );

					object nozzleMeasureModeVacuumNozzleTypeOld = _fieldNozzleMeasureModeVacuum;
					_fieldNozzleMeasureModeVacuum = (NozzleMeasureMode)objVal;
					objVal = nozzleMeasureModeVacuumNozzleTypeOld;
					break;
				case PropertyId.NozzleType_NozzleMeasureModeHeight:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldNozzleMeasureModeHeight + "] Orig Value = [" + objVal + "].", "Undo" );

					object nozzleMeasureModeHeightNozzleTypeOld = _fieldNozzleMeasureModeHeight;
					_fieldNozzleMeasureModeHeight = (NozzleMeasureMode)objVal;
					objVal = nozzleMeasureModeHeightNozzleTypeOld;
					break;
				case PropertyId.NozzleType_RejectPossible:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + _fieldRejectPossible.ToString() + "] Orig Value = [" + objVal + "].", "Undo" );

					object rejectPossibleNozzleTypeOld = _fieldRejectPossible;
					_fieldRejectPossible = (bool)objVal;
					objVal = rejectPossibleNozzleTypeOld;
					break;
				// Any property id without its own case is handed to OnCustomUndo together with the
				// stored value. Whatever that call returns becomes the value written back into the
				// undo property.
				default:
					objVal = OnCustomUndo( nPropId, objVal );
					break;
			}

			// Runs for every case, including the default, so the undo property ends up holding the
			// value that was replaced. If the id matched no case and OnCustomUndo returned the
			// stored value unchanged, the property keeps its old contents.
			oldUndoProperty.Value = objVal;
		}
		#endregion

		#region internal services
		/// <summary>
		/// Shallow lookup: returns this object when the OID matches, and otherwise leaves the
		/// search below it to InternalFindSubObject. Unlike the deep variant, it does not walk the
		/// five child fields itself here.
		/// </summary>
		public override IObject InternalFindObject( int nOid )
		{
			try
			{
				// The own-OID check comes first, so a child that has the same OID as this object
				// is never returned by this method.
				if( OID == nOid )
				{
					return this;
				}

				return InternalFindSubObject( nOid );
			}
			catch( Exception ex )
			{
				Logger.DoLog( "NozzleType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex );
				throw;
			}
		}
		/// <summary>
		/// Deep lookup over this object's children in the order CrossSection, Comments,
		/// InterferingOutline, ExternalLinks, AdvancedSettings, then the OnInternalFindObjectDeep
		/// hook. If two objects in the subtree share an OID, the one reached first in this order is
		/// returned.
		/// </summary>
		public override IObject InternalFindObjectDeep( int nOid )
		{
			try
			{
				// Remains null when nothing matches. That null is returned only if the final hook
				// also returns null.
				IObject objectFound = null;

				if( OID == nOid )
				{
					return this;
				}

				// A null child field is skipped, so a nozzle type without a cross section is still
				// searched through its other children.
				if( _fieldCrossSection != null )
				{
					// The child is cast to InternalIObject to reach the internal search. If the
					// cast fails, the exception is caught below, logged and rethrown.
					objectFound = ((InternalIObject)_fieldCrossSection).InternalFindObjectDeep( nOid );
					if( objectFound != null )
						return objectFound;

					// The child's own OID is compared only after its deep search has found
					// nothing. A child whose deep search does not report itself is therefore still
					// found here.
					if( ((IObject)_fieldCrossSection).OID == nOid )
						return _fieldCrossSection;
				}

				// Comments is searched only after CrossSection has produced no match.
				if( _fieldComments != null )
				{
					objectFound = ((InternalIObject)_fieldComments).InternalFindObjectDeep( nOid );
					if( objectFound != null )
						return objectFound;

					if( ((IObject)_fieldComments).OID == nOid )
						return _fieldComments;
				}

				if( _fieldInterferingOutline != null )
				{
					objectFound = ((InternalIObject)_fieldInterferingOutline).InternalFindObjectDeep( nOid );
					if( objectFound != null )
						return objectFound;

					if( ((IObject)_fieldInterferingOutline).OID == nOid )
						return _fieldInterferingOutline;
				}

				if( _fieldExternalLinks != null )
				{
					objectFound = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep( nOid );
					if( objectFound != null )
						return objectFound;

					if( ((IObject)_fieldExternalLinks).OID == nOid )
						return _fieldExternalLinks;
				}

				if( _fieldAdvancedSettings != null )
				{
					objectFound = ((InternalIObject)_fieldAdvancedSettings).InternalFindObjectDeep( nOid );
					if( objectFound != null )
						return objectFound;

					if( ((IObject)_fieldAdvancedSettings).OID == nOid )
						return _fieldAdvancedSettings;
				}

				// The hook covers anything not held in the five fields above. Its result, null
				// included, is returned as is.
				objectFound = OnInternalFindObjectDeep( nOid );
				return objectFound;
			}
			catch( Exception ex )
			{
				Logger.DoLog( "NozzleType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex );
				throw;
			}
		}
		/// <summary>
		/// Same walk as InternalFindObjectDeep, but it calls each child's InternalFindServerObject
		/// and does not compare the child's own OID afterward. Matching itself relies on each
		/// child's implementation.
		/// </summary>
		public override IObject InternalFindServerObject( int nServerObjectId )
		{
			try
			{
				IObject objectFound = null;

				// This object's OID is compared directly with the requested server object id.
				if( OID == nServerObjectId )
				{
					return this;
				}

				// Null children are skipped. A non-null child that returns null passes the search
				// on to the next field in the fixed order.
				if( _fieldCrossSection != null )
				{
					objectFound = ((InternalIObject)_fieldCrossSection).InternalFindServerObject( nServerObjectId );
					if( objectFound != null )
						return objectFound;
				}

				if( _fieldComments != null )
				{
					objectFound = ((InternalIObject)_fieldComments).InternalFindServerObject( nServerObjectId );
					if( objectFound != null )
						return objectFound;
				}

				if( _fieldInterferingOutline != null )
				{
					objectFound = ((InternalIObject)_fieldInterferingOutline).InternalFindServerObject( nServerObjectId );
					if( objectFound != null )
						return objectFound;
				}

				if( _fieldExternalLinks != null )
				{
					objectFound = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject( nServerObjectId );
					if( objectFound != null )
						return objectFound;
				}

				if( _fieldAdvancedSettings != null )
				{
					objectFound = ((InternalIObject)_fieldAdvancedSettings).InternalFindServerObject( nServerObjectId );
					if( objectFound != null )
						return objectFound;
				}

				// Last step of the search; it is reached only when neither this object nor any of
				// the five children matched.
				objectFound = OnInternalFindServerObject( nServerObjectId );
				return objectFound;
			}
			catch( Exception ex )
			{
				// Errors from any child or from the hook are logged here under this class's name
				// and then rethrown unchanged.
				Logger.DoLog( "NozzleType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex );
				throw;
			}
		}
		#endregion

	}

}
