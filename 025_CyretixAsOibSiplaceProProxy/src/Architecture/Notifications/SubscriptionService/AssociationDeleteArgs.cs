/*
 * Carries the data of an association-delete notification (association id, sub-object id, object
 * type and identity) on top of the shared update-event base, with value equality, hashing and a
 * log-style text form. Instances come either from a contract packet received through the
 * subscription callback or from explicit values with a caller-supplied remap list.
 * CloneWithChangedAid then derives a copy whose main association id is swapped with one from the
 * remap list.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class AssociationDeleteArgs : UpdateEventArgs, IEquatable<AssociationDeleteArgs>
	{
		public readonly AssociationId AssociationId;
		public readonly int SubObjectID;
		public readonly ObjectType ObjectType;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;
		/// <summary>
		/// Copy used only by CloneWithChangedAid: aid becomes the main id and the source's main id
		/// moves into the remap list. Example: main A with remap list [B, C] as seen after
		/// base(args); cloning with B yields main B and list [C, A]. List.Remove drops only the
		/// first match and does nothing if aid is absent, so in that case the list just gains A.
		/// </summary>
		private AssociationDeleteArgs(AssociationDeleteArgs args, AssociationId aid)
			: base(args)
		{
			this.AssociationId = aid;
			this.SubObjectID = args.SubObjectID;
			this.ObjectType = args.ObjectType;

			// change the main association id for backwards compatibility
			this.RemappedAssociationIds.Remove(aid);
			this.RemappedAssociationIds.Add(args.AssociationId);
			Identity = args.Identity;
		}
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal AssociationDeleteArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.AssociationDeleteArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, new List<AssociationId>(), bLocalUpdate, bGeneralEvent)
		{
			// The contract values are converted by explicit casts; the association remap list
			// starts empty and the property remap list is null.
			this.AssociationId = (AssociationId)args.AssociationId;
			this.SubObjectID = args.SubObjectID;
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}


		/// <summary>
		/// Built from explicit values; the caller's remap list goes to the base and the
		/// general-event flag is fixed to false.
		/// </summary>
		internal AssociationDeleteArgs(AssociationId aid, int nSubObjectId, ObjectType ot, Session session, List<AssociationId> remappedAiDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, remappedAiDs, bLocalUpdate, false)
		{
			this.AssociationId = aid;
			this.SubObjectID = nSubObjectId;
			this.ObjectType = ot;
			this.Identity = identity;
		}

		internal AssociationDeleteArgs CloneWithChangedAid(AssociationId aid)
		{
			return new AssociationDeleteArgs(this, aid);
		}

		#region Overrides and Equals Operators

		public bool Equals(AssociationDeleteArgs other)
		{
			// operator == routes through static object.Equals, which settles the null and
			// same-reference cases itself, so this check returns false for a non-null argument
			// without recursing.
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return base.Equals(other) && object.Equals(other.Identity, this.Identity) && object.Equals(other.AssociationId, this.AssociationId) && other.SubObjectID == this.SubObjectID;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as AssociationDeleteArgs);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				result = (result * 397) ^ this.AssociationId.GetHashCode();
				result = (result * 397) ^ this.SubObjectID;
				return result;
			}
		}

		public static bool operator ==(AssociationDeleteArgs left, AssociationDeleteArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(AssociationDeleteArgs left, AssociationDeleteArgs right)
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
				b.AppendFormatSafe(" SubObjectID: '{0}',", this.SubObjectID);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
				b.AppendFormatSafe(" RemappedAssociationIds: '{0}'", this.RemappedAssociationIds.Log());
			}
			catch { }
			return b.ToString();
		}
		#endregion
	}
}
