/*
 * Describes a move notification: an object of a given type and OID, its target key KeyTo, the
 * association it belongs to and the identity, layered on the shared update-event base. The
 * association id is kept in two public fields, the current AssociationId and the obsolete AID, and
 * both constructors set them to the same value. Equality and hashing combine the base with KeyTo,
 * OID, ObjectType and Identity.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class MoveUpdateArgs : UpdateEventArgs, IEquatable<MoveUpdateArgs>
	{
		public readonly ObjectType ObjectType;
		public readonly int OID;
		public readonly int KeyTo;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

		public bool Equals(MoveUpdateArgs other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return base.Equals(other) && other.KeyTo == this.KeyTo && other.OID == this.OID && object.Equals(other.ObjectType, this.ObjectType) && object.Equals(other.Identity, this.Identity);
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as MoveUpdateArgs);
		}

		/// <summary>
		/// Example with unchecked arithmetic: base hash 1 and KeyTo 3 give 1*397 ^ 3 = 398. OID 0
		/// then gives 398*397 ^ 0 = 158006, and ObjectType and Identity (0 when null) follow with
		/// the same step.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ KeyTo;
				result = (result * 397) ^ OID;
				result = (result * 397) ^ ObjectType.GetHashCode();
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				return result;
			}
		}

		public static bool operator ==(MoveUpdateArgs left, MoveUpdateArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(MoveUpdateArgs left, MoveUpdateArgs right)
		{
			return !Equals(left, right);
		}

		/// <summary>
		/// Unlike the readonly fields, these two are writable and start at AssociationId.Null;
		/// assigning one does not change the other.
		/// </summary>
		[Obsolete("This property has been renamed to AssociationId. Please update your code to refer to that property.")]
		public AssociationId AID = AssociationId.Null;

		public AssociationId AssociationId = AssociationId.Null;
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal MoveUpdateArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.MoveUpdateArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, new List<AssociationId>(), bLocalUpdate, bGeneralEvent)
		{
			// AID is copied from AssociationId after the cast, so both hold the packet's
			// association id; the association remap list starts empty.
			this.AssociationId = (AssociationId)args.AssociationId;
			this.AID = this.AssociationId;
			this.OID = args.OID;
			this.KeyTo = args.KeyTo;
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}

		/// <summary>
		/// nSubObjectId fills OID; the caller's remap list goes to the base and the general-event
		/// flag is false.
		/// </summary>
		internal MoveUpdateArgs(AssociationId aid, int nSubObjectId, int nKeyTo, ObjectType ot, Session session, List<AssociationId> remappedAIDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, remappedAIDs, bLocalUpdate, false)
		{
			this.ObjectType = ot;
			this.OID = nSubObjectId;
			this.KeyTo = nKeyTo;
			this.AssociationId = aid;
			this.AID = aid;
			this.Identity = identity;
		}

		public override string ToString()
		{
			var b = new StringBuilder();

			try
			{
				b.AppendFormatSafe("ObjectType: '{0}',", this.ObjectType);
				b.AppendFormatSafe(" AssociationId: '{0}',", this.AssociationId);
				b.AppendFormatSafe(" OID: '{0}',", this.OID);
				b.AppendFormatSafe(" KeyTo: '{0}',", this.KeyTo);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
				b.AppendFormatSafe(" RemappedAssociationIds: '{0}'", this.RemappedAssociationIds.Log());
			}
			catch { }
			return b.ToString();
		}
	}
}
