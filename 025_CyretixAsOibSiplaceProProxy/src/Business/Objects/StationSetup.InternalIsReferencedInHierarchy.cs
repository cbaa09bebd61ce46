/*
 * Reports whether an object id is this station setup's own OID or appears anywhere beneath it. It
 * checks its own OID, then each of six child fields that is set, then a hook for other checks. Any
 * exception is logged and rethrown.
 */
using System;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class StationSetup : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
					return true;

				// Unset children are skipped, so a null field can never produce a match.
				if (_fieldStationLocations != null)
				{
					if (_fieldStationLocations.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldStationLocations.OID == nOid)
						return true;
				}

				if (_fieldVisionSystem != null)
				{
					// For example, if nOid is the vision system's OID, the station-location checks
					// return false first, this pair returns true, and later fields are never
					// visited.
					if (_fieldVisionSystem.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldVisionSystem.OID == nOid)
						return true;
				}

				if (_fieldPCBCamera != null)
				{
					if (_fieldPCBCamera.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldPCBCamera.OID == nOid)
						return true;
				}

				if (_fieldBarcodeSystem != null)
				{
					if (_fieldBarcodeSystem.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldBarcodeSystem.OID == nOid)
						return true;
				}

				if (_fieldPlacingAreas != null)
				{
					if (_fieldPlacingAreas.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldPlacingAreas.OID == nOid)
						return true;
				}

				if (_fieldStationConveyorSystemSetup != null)
				{
					if (_fieldStationConveyorSystemSetup.InternalIsReferencedInHierarchy(nOid))
						return true;
					if (_fieldStationConveyorSystemSetup.OID == nOid)
						return true;
				}

				// This runs only when no built-in field matched, so this hook decides every
				// remaining case.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StationSetup.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				// A bare throw keeps the original stack trace for callers after logging.
				throw;
			}
		}
	}
}
