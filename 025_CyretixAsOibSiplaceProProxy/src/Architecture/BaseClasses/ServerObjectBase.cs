using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses
{
    /// <summary>Base of the business objects the server stores on their own (recipes, boards, lines, jobs ...).</summary>
    public abstract class ServerObjectBase : NamedObjectBase
    {
        protected ServerObjectBase() { }

        protected ServerObjectBase(Session session) : base(session) { }

        public override bool IsServerObject
        {
            get { return true; }
        }
    }

    /// <summary>Base of the library (resource) objects: named objects every session shares and never changes.</summary>
    public abstract class StaticObjectBase : NamedObjectBase
    {
        protected StaticObjectBase() { }

        protected StaticObjectBase(Session session) : base(session) { }
    }

    /// <summary>Constructors of the sub-objects that live inside a server object.</summary>
    public abstract partial class NonServerObjectBase : ObjectBase
    {
        protected NonServerObjectBase() { }

        protected NonServerObjectBase(Session session) : base(session) { }

        protected NonServerObjectBase(Session session, NotificationCreateSubObject createSubObject) : base(session, createSubObject) { }
    }
}
