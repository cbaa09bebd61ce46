/*
 * Reports whether an object ID belongs to this tray reserve type or to anything reachable through
 * its referenced fields. It checks its own OID first, then walks the fields in a fixed order and
 * returns true at the first match. For each field that is set, it first searches that field's own
 * hierarchy and then compares the field's OID. If nothing matches,
 * OnInternalIsReferencedInHierarchy gives the answer, and any exception is logged and rethrown.
 */
using System;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	public sealed partial class TrayReserveType : ServerObjectBase, IReserveType
	{
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}
				// A field that is null is skipped, so an unset reference never counts as a match.
				if (this._fieldFiducials != null)
				{
					// For example, with nOid 42 found inside the fiducials' hierarchy, true comes
					// back here and no later field is examined.
					if (((InternalIObject)this._fieldFiducials).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)this._fieldFiducials).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldReceptacleMatrix != null)
				{
					if (((InternalIObject)(object)this._fieldReceptacleMatrix).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)(object)this._fieldReceptacleMatrix).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldComments != null)
				{
					if (((InternalIObject)this._fieldComments).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)this._fieldComments).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldDefaultFeederType != null)
				{
					if (((InternalIObject)(object)this._fieldDefaultFeederType).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)(object)this._fieldDefaultFeederType).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldAssignedTrayFeederTypes != null)
				{
					if (((InternalIObject)this._fieldAssignedTrayFeederTypes).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)this._fieldAssignedTrayFeederTypes).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldExternalLinks != null)
				{
					if (((InternalIObject)this._fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)this._fieldExternalLinks).OID == nOid)
					{
						return true;
					}
				}
				if (this._fieldPickUpPlaceYRules != null)
				{
					if (((InternalIObject)this._fieldPickUpPlaceYRules).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)this._fieldPickUpPlaceYRules).OID == nOid)
					{
						return true;
					}
				}
				// Its result is returned unchanged when no field matched.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("TrayReserveType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, exception);
				// A bare throw keeps the original stack trace after the error has been logged.
				throw;
			}
		}
	}
}
