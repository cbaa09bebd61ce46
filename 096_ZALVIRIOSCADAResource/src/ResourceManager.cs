using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     资源根节点 "Resource": the SMS, Email and Contact groups, so a resource is found in the
    ///     project by its FullName, e.g. "Resource.Email.Srv1" or "Resource.Contact.Bob".
    /// </summary>
    public class ResourceManager : BaseResource
    {
        public const string ResourceResName = "Resource";

        private SMSResourceGroup _sms;
        private EmailResourceGroup _email;
        private ContactGroup _contact;

        public ResourceManager()
        {
            Name = ResourceResName;
        }

        public SMSResourceGroup SMS
        {
            get => _sms ?? (SMS = new SMSResourceGroup { Name = SMSResourceGroup.SMSResName });
            set { _sms = value; if (value != null) value.Parent = this; }
        }

        public EmailResourceGroup Email
        {
            get => _email ?? (Email = new EmailResourceGroup { Name = EmailResourceGroup.EmailResName });
            set { _email = value; if (value != null) value.Parent = this; }
        }

        public ContactGroup Contact
        {
            get => _contact ?? (Contact = new ContactGroup { Name = ContactGroup.ContactResName });
            set { _contact = value; if (value != null) value.Parent = this; }
        }

        public override IBaseObject this[string name]
        {
            get
            {
                foreach (var group in GetValues())
                    if (group.Name == name)
                        return group;
                return null;
            }
        }

        public override List<string> GetKeys() => new List<string> { SMS.Name, Email.Name, Contact.Name };

        public override List<IBaseObject> GetValues() => new List<IBaseObject> { SMS, Email, Contact };

        public override bool IsUniqueName(string name, IObjCollection parent) => true;

        public override string ClassType { get; set; } = "ResourceManager";
    }
}
