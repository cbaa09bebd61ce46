/*
 * Describes a swap notification: two objects, OID1 and OID2, of one object type exchanged within
 * an association, plus the identity, over the shared update-event base. The association id sits in
 * both the current AssociationId field and the obsolete AID field, and both constructors fill them
 * with the same value. Equality and hashing combine the base with OID1, OID2, ObjectType and
 * Identity. ToString also lists the association id and the remap list.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class SwapUpdateArgs : UpdateEventArgs, IEquatable<SwapUpdateArgs>
	{
		public readonly ObjectType ObjectType;
		public readonly int OID1;
		public readonly int OID2;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

		/// <summary>
		/// Writable and initialised to AssociationId.Null; each field is set on its own, so a later
		/// assignment to one leaves the other as it was.
		/// </summary>
		[Obsolete("This property has been renamed to AssociationId. Please update your code to refer to that property.")]
		public AssociationId AID = AssociationId.Null;

		public AssociationId AssociationId = AssociationId.Null;
		/// <summary>
		/// AID is filled alongside AssociationId so callers on the old name still see the value.
		/// </summary>
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal SwapUpdateArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.SwapUpdateArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, new List<AssociationId>(), bLocalUpdate, bGeneralEvent)
		{
			// Contract values are converted by explicit casts; the association remap list starts
			// empty and the property remap list is null.
			this.AssociationId = (AssociationId)args.AssociationId;
			this.AID = this.AssociationId;
			this.OID1 = args.OID1;
			this.OID2 = args.OID2;
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}

		/// <summary>
		/// The general-event flag is false for this explicit-value form; the caller's remap list is
		/// handed to the base.
		/// </summary>
		internal SwapUpdateArgs(AssociationId aid, int nOID1, int nOID2, ObjectType ot, Session session, List<AssociationId> remappedAIDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, remappedAIDs, bLocalUpdate, false)
		{
			this.ObjectType = ot;
			this.OID1 = nOID1;
			this.OID2 = nOID2;
			this.AssociationId = aid;
			this.AID = aid;
			this.Identity = identity;
		}

		public bool Equals(SwapUpdateArgs other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return base.Equals(other) && other.OID2 == this.OID2 && other.OID1 == this.OID1 && object.Equals(other.ObjectType, this.ObjectType) && object.Equals(other.Identity, this.Identity);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as SwapUpdateArgs);
		}

		/// <summary>
		/// OID2 is mixed in before OID1, so exchanging the two numbers usually changes the hash.
		/// With base 0, OID2 1 and OID1 2 give (0*397 ^ 1)*397 ^ 2 = 399, while OID2 2 and OID1 1
		/// give 2*397 ^ 1 = 795.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ OID2;
				result = (result * 397) ^ OID1;
				result = (result * 397) ^ ObjectType.GetHashCode();
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				return result;
			}
		}

		public static bool operator ==(SwapUpdateArgs left, SwapUpdateArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(SwapUpdateArgs left, SwapUpdateArgs right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			var b = new StringBuilder();

			try
			{
				b.AppendFormatSafe("ObjectType: '{0}',", this.ObjectType);
				b.AppendFormatSafe(" AssociationId: '{0}',", this.AssociationId);
				b.AppendFormatSafe(" OID1: '{0}',", this.OID1);
				b.AppendFormatSafe(" OID2: '{0}',", this.OID2);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
				b.AppendFormatSafe(" RemappedAssociationIds: '{0}'", this.RemappedAssociationIds.Log());
			}
			catch { }
			return b.ToString();
		}
	}
}
