using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     邮件资源组
    /// </summary>
    public class EmailResourceGroup : BaseResource
    {
        public const string EmailResName = "Email";

        private ObjectCollection<EmailResourceGroup, EmailResource> _emails;

        public ObjectCollection<EmailResourceGroup, EmailResource> Emails
        {
            get => _emails ?? (_emails = new ObjectCollection<EmailResourceGroup, EmailResource>(this));
            set => _emails = value;
        }

        public override IBaseObject this[string name] => Emails[name];

        public override List<string> GetKeys() => Emails.Keys;

        public override List<IBaseObject> GetValues() => Emails.Values.OfType<IBaseObject>().ToList();

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
                return Emails[name] == null;
            return parent?.IsUniqueName(name, new EmailResourceGroup { Identity = long.MinValue }) ?? true;
        }

        public override string ClassType { get; set; } = "EmailResourceGroup";
    }
}
