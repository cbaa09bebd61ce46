using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     联系人组
    /// </summary>
    public class ContactGroup : BaseResource
    {
        public const string ContactResName = "Contact";

        private ObjectCollection<ContactGroup, Contact> _contacts;

        public ObjectCollection<ContactGroup, Contact> Contacts
        {
            get => _contacts ?? (_contacts = new ObjectCollection<ContactGroup, Contact>(this));
            set => _contacts = value;
        }

        public override IBaseObject this[string name] => Contacts[name];

        public override List<string> GetKeys() => Contacts.Keys;

        public override List<IBaseObject> GetValues() => Contacts.Values.OfType<IBaseObject>().ToList();

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
                return Contacts[name] == null;
            return parent?.IsUniqueName(name, new ContactGroup { Identity = long.MinValue }) ?? true;
        }

        public override string ClassType { get; set; } = "ContactGroup";
    }
}
