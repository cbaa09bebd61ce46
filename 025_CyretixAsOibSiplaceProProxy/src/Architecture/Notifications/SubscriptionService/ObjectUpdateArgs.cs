/*
 * Carries the data of an object-level update, only object type and identity, over the shared
 * update-event base. One constructor wraps a subscription-callback packet. The other two take
 * explicit values and differ only in whether they pass an association remap list or a property
 * remap list, the other list being null. Equality, hashing and the text form cover the base plus
 * these two fields.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class ObjectUpdateArgs : UpdateEventArgs, IEquatable<ObjectUpdateArgs>
	{
		public readonly ObjectType ObjectType;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;
		/// <summary>
		/// Association form: the property remap list passed to the base is null.
		/// </summary>
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal ObjectUpdateArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.ObjectUpdateArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, new List<AssociationId>(), bLocalUpdate, bGeneralEvent)
		{
			// Only the object type is read from the packet, converted by cast; the association
			// remap list starts empty.
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}

		/// <summary>
		/// Association form with the general-event flag false. This overload and the next differ
		/// only by the list's element type, so a bare null for that argument fits both and will not
		/// compile; callers must pass a typed list.
		/// </summary>
		internal ObjectUpdateArgs(ObjectType ot, Session session, List<AssociationId> remappedAIDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, null, remappedAIDs, bLocalUpdate, false)
		{
			this.ObjectType = ot;
			Identity = identity;
		}

		internal ObjectUpdateArgs(ObjectType ot, Session session, List<PropertyId> remappedPIDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, remappedPIDs, null, bLocalUpdate, false)
		{
			this.ObjectType = ot;
			Identity = identity;
		}

		#region Overrides and Equals Operators

		public bool Equals(ObjectUpdateArgs other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return base.Equals(other) && object.Equals(other.ObjectType, this.ObjectType) && object.Equals(other.Identity, this.Identity);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as ObjectUpdateArgs);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ ObjectType.GetHashCode();
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				return result;
			}
		}

		public static bool operator ==(ObjectUpdateArgs left, ObjectUpdateArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ObjectUpdateArgs left, ObjectUpdateArgs right)
		{
			return !Equals(left, right);
		}

		/// <summary>
		/// Any exception while formatting is swallowed and whatever text was already appended is
		/// returned; unlike the other argument types, no remap list is written here.
		/// </summary>
		public override string ToString()
		{
			var b = new StringBuilder();

			try
			{
				b.AppendFormatSafe("ObjectType: '{0}',", this.ObjectType);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
			}
			catch { }
			return b.ToString();
		}
		#endregion
	}
}
