/*
 * Holds the data of an association-update notification (association id, OID, object type and
 * identity) on top of the shared update-event base. It is built either from a
 * subscription-callback contract packet or from explicit values. Instances compare and hash by
 * value. CloneWithChangedAid makes a copy whose main association id is exchanged with an entry of
 * the remap list.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class AssociationUpdateArgs : UpdateEventArgs, IEquatable<AssociationUpdateArgs>
	{
		public readonly AssociationId AssociationId;
		public readonly int OID;
		public readonly ObjectType ObjectType;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal AssociationUpdateArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationUpdateArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, new List<AssociationId>(), bLocalUpdate, bGeneralEvent)
		{
			// Explicit casts convert the contract ids to proxy types; the association remap list
			// starts empty and the property remap list is null.
			this.AssociationId = (AssociationId)args.AssociationId;
			this.OID = args.OID;
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}

		/// <summary>
		/// The nSubObjectId argument fills OID; the general-event flag is always false for this
		/// form, and the caller's remap list is handed to the base.
		/// </summary>
		internal AssociationUpdateArgs(AssociationId aid, int nSubObjectId, ObjectType ot, Session session, List<AssociationId> remappedAiDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, remappedAiDs, bLocalUpdate, false)
		{
			this.AssociationId = aid;
			this.OID = nSubObjectId;
			this.ObjectType = ot;
			this.Identity = identity;
		}
		/// <summary>
		/// Copy behind CloneWithChangedAid: aid becomes main, and the old main id is appended to
		/// the remap list after the first occurrence of aid is removed. So when aid was in the
		/// list, the clone covers the same set of ids, only with a different one in front.
		/// </summary>
		private AssociationUpdateArgs(AssociationUpdateArgs args, AssociationId aid)
			: base(args)
		{
			this.AssociationId = aid;
			this.OID = args.OID;
			this.ObjectType = args.ObjectType;

			// change the main association id for backwards compatibility
			this.RemappedAssociationIds.Remove(aid);
			this.RemappedAssociationIds.Add(args.AssociationId);
			Identity = args.Identity;
		}

		#region Overrides and Equals Operators

		public bool Equals(AssociationUpdateArgs other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return base.Equals(other) && object.Equals(other.Identity, this.Identity) && object.Equals(other.AssociationId, this.AssociationId) && other.OID == this.OID;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as AssociationUpdateArgs);
		}

		/// <summary>
		/// Each field is folded in by multiplying by 397 and XORing, and unchecked lets overflow
		/// wrap instead of throw. Example: base hash 1 with a null Identity gives 1*397 ^ 0 = 397,
		/// then AssociationId's hash and OID are mixed in the same way.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				result = (result * 397) ^ this.AssociationId.GetHashCode();
				result = (result * 397) ^ this.OID;
				return result;
			}
		}

		public static bool operator ==(AssociationUpdateArgs left, AssociationUpdateArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(AssociationUpdateArgs left, AssociationUpdateArgs right)
		{
			return !Equals(left, right);
		}

		internal AssociationUpdateArgs CloneWithChangedAid(AssociationId aid)
		{
			return new AssociationUpdateArgs(this, aid);
		}

		public override string ToString()
		{
			var b = new StringBuilder();

			try
			{
				b.AppendFormatSafe("ObjectType: '{0}',", this.ObjectType);
				b.AppendFormatSafe(" AssociationId: '{0}',", this.AssociationId);
				b.AppendFormatSafe(" OID: '{0}',", this.OID);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
				b.AppendFormatSafe(" RemappedAssociationIds: '{0}'", this.RemappedAssociationIds.Log());
			}
			catch { }
			return b.ToString();
		}
		#endregion
	}
}
