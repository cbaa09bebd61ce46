namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    public sealed partial class Folder
    {
        /// <summary>Reads the folder again from the server, security entries included.</summary>
        public override void Reload()
        {
            LoadData(GetChannel().LoadNi(OID), true);
        }

        /// <summary>Access rights per user group; read from the server on first use.</summary>
        public System.Collections.Generic.IDictionary<UserGroup, int> SecurityInfo
        {
            get
            {
                if (_fieldSecurityInfo == null)
                    LoadSecurity(GetChannel().LoadNi(OID));
                return _fieldSecurityInfo;
            }
        }
    }
}
