namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    public partial class Alias
    {
        public Alias() { }

        /// <summary>Builds the client alias from the alias a notification carries.</summary>
        internal Alias(dynamic dataAlias)
        {
            if (dataAlias == null)
                return;
            OID = (int)dataAlias.OID;
            Name = (string)dataAlias.Name;
            IsReadOnly = (bool)dataAlias.IsReadOnly;
            FolderId = (int)dataAlias.FolderID;
        }

        public int OID { get; private set; }
        /// <summary>Folder the alias is shown in.</summary>
        public int FolderId { get; set; }
        public void UpdateOid(int p0) { OID = p0; }
        public bool IsReadOnly { get; set; }
        public string Name { get; set; }
    }
    /// <summary>Lookup of identities by parameterized path ("Type:Folder\\Name", wildcards allowed) for one session.</summary>
    public partial class IdentityList
    {
        readonly Session _session;

        internal IdentityList(Session session)
        {
            _session = session;
        }

        public global::System.Collections.Generic.List<Identity> GetIdentities(string strParams)
        {
            return _session.GetIdentities(strParams);
        }
    }
}
