namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses
{
    public partial interface IProperty
    {
    }
    public partial class NamedObjectBase : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase
    {
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity Identity { get; set; }
    }
    public abstract partial class NonServerObjectBase : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase
    {
    }
    public partial class ObjectBase
    {
        public int OID { get; set; }
        public bool IsResourceObject { get; set; }
        public bool Remodeled { get; set; }
        public bool Persistible { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public dynamic VersionNumbers { get; set; }
    }
}
