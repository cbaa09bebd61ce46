/*
 * Reports a changed property value: the property id, the new value, and the OID, object type and
 * identity of the owning object, over the shared update-event base. Instances either wrap a
 * subscription-callback packet or are built from explicit values with a property remap list.
 * CloneWithChangedPid derives a copy whose main property id is swapped with one from that list.
 * Equality and hashing include the value itself.
 */
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService
{
	public class PropertyUpdateArgs : UpdateEventArgs, IEquatable<PropertyUpdateArgs>
	{
		public readonly PropertyId PropertyId;
		public readonly object Value;
		public readonly int OID;
		public readonly ObjectType ObjectType;
		public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;
		/// <summary>
		/// Copy behind CloneWithChangedPid. With main P and remap list [Q, R] after base(args),
		/// cloning with Q gives main Q and list [R, P]. Only the first Q is removed, and if pid is
		/// absent the list just gains P.
		/// </summary>
		private PropertyUpdateArgs(PropertyUpdateArgs args, PropertyId pid)
			: base(args)
		{
			PropertyId = pid;
			OID = args.OID;
			Value = args.Value;
			ObjectType = args.ObjectType;

			// change the main property id for backwards compatibility
			RemappedPropertyIds.Remove(pid);
			RemappedPropertyIds.Add(args.PropertyId);
			Identity = args.Identity;
		}
		/// <summary>Wraps a packet from the subscription callback; the flags say whether it is local and whether it goes to the general event.</summary>
		internal PropertyUpdateArgs(Session session, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService.PropertyUpdateArgs args, bool bLocalUpdate, bool bGeneralEvent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, new List<PropertyId>(), null, bLocalUpdate, bGeneralEvent)
		{
			// Here the property remap list starts empty and the association remap list is null,
			// the reverse of the association argument types.
			this.PropertyId = (PropertyId)args.PropertyId;
			this.Value = args.Value;
			this.OID = args.OID;
			this.ObjectType = (ObjectType)args.ObjectType;
			this.Identity = identity;
		}


		internal PropertyUpdateArgs(ObjectType ot, PropertyId pid, object objValue, int nSubObjectId, Session session, List<PropertyId> remappedPiDs, bool bLocalUpdate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
			: base(session, remappedPiDs, null, bLocalUpdate, false)
		{
			this.ObjectType = ot;
			this.PropertyId = pid;
			this.Value = objValue;
			this.OID = nSubObjectId;
			this.Identity = identity;
		}

		public PropertyUpdateArgs CloneWithChangedPid(PropertyId pid)
		{
			return new PropertyUpdateArgs(this, pid);
		}

		#region Overrides and Equals Operators

		public bool Equals(PropertyUpdateArgs other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Value is compared with object.Equals, so boxed values match only when their own
			// Equals agrees: a boxed int 5 equals another boxed int 5 but not a boxed long 5.
			return base.Equals(other) && other.OID == this.OID && object.Equals(other.PropertyId, this.PropertyId) && object.Equals(other.Value, this.Value) && object.Equals(other.Identity, this.Identity);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			return Equals(obj as PropertyUpdateArgs);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int result = base.GetHashCode();
				result = (result * 397) ^ OID;
				result = (result * 397) ^ PropertyId.GetHashCode();
				// A null Value adds 0, matching the null-tolerant comparison in Equals.
				result = (result * 397) ^ (Value != null ? Value.GetHashCode() : 0);
				result = (result * 397) ^ (Identity != null ? Identity.GetHashCode() : 0);
				return result;
			}
		}

		public static bool operator ==(PropertyUpdateArgs left, PropertyUpdateArgs right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(PropertyUpdateArgs left, PropertyUpdateArgs right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			var b = new StringBuilder();

			try
			{
				b.AppendFormatSafe("ObjectType: '{0}',", this.ObjectType);
				b.AppendFormatSafe(" PropertyId: '{0}',", this.PropertyId);
				b.AppendFormatSafe(" OID: '{0}',", this.OID);
				b.AppendFormatSafe(" Value: '{0}',", this.Value);
				b.AppendFormatSafe(" Identity: '{0}'", this.Identity);
				b.AppendFormatSafe(" RemappedPropertyIds: '{0}'", this.RemappedPropertyIds.Log());
			}
			catch { }
			return b.ToString();
		}
		#endregion
	}
}
