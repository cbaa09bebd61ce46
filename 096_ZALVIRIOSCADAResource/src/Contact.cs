using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     联系人: addresses and the time of day (Start to Stop) notices may reach them
    /// </summary>
    public class Contact : BaseObject
    {
        public List<ContactEmail> Emails { get; set; } = new List<ContactEmail>();

        public List<ContactPhone> Phones { get; set; } = new List<ContactPhone>();

        public DateTime Start { get; set; } = DateTime.MinValue;

        public DateTime Stop { get; set; } = DateTime.MinValue.AddDays(1).AddTicks(-1);

        public override string ClassType { get; set; } = "Contact";
    }

    public class ContactEmail
    {
        public string Address { get; set; }
    }

    public class ContactPhone
    {
        public string PhoneNumber { get; set; }
    }
}
