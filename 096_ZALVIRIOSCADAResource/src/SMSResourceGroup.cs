/*
 * A named resource group that holds short message entries and exposes them through the
 * BaseResource lookup, key and value members. The entries live in a collection owned by this group
 * and created on first use. Name uniqueness is checked by passing a sentinel group to the parent.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Resource.MesResource;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     短信资源组
    /// </summary>
    public class SMSResourceGroup : BaseResource
    {
        public const string SMSResName = "SMS";

        public SMSResourceGroup()
        {
        }

        public ObjectCollection<SMSResourceGroup, SMSResource> ShortMessages
        {
            // The getter creates the collection with this group as owner, so after null is
            // assigned the next read gets a new empty collection.
            get => _shortMessages ??
                   (_shortMessages = new ObjectCollection<SMSResourceGroup, SMSResource>(this));
            set => _shortMessages = value;
        }

        /// <summary>
        /// IsUniqueName treats a null from this lookup as meaning the name is free.
        /// </summary>
        public override IBaseObject this[string name] => ShortMessages[name];


        public override List<string> GetKeys()
        {
            return ShortMessages.Keys;
        }

        public override List<IBaseObject> GetValues()
        {
            return ShortMessages.Values.OfType<IBaseObject>().ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // Identity long.MinValue marks the sentinel passed below, and then only this group's
            // own messages are checked.
            if (parent != null && parent.Identity == long.MinValue)
                return ShortMessages[name] == null;
            // In every other case the check goes to the parent with a new sentinel, and with no
            // parent the name counts as unique.
            return parent?.IsUniqueName(name, new SMSResourceGroup {Identity = long.MinValue}) ?? true;
        }

        public override string ClassType { get; set; } = "SMSResourceGroup";

        #region Fields

        private ObjectCollection<SMSResourceGroup, SMSResource> _shortMessages;

        #endregion
    }
}
