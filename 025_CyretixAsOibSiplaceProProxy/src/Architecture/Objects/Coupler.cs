using System;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// The OID of an object another object refers to, kept until the referenced object is needed. A reference to an
    /// object created in the open transaction has a temporary (negative) OID; the coupler is then registered with
    /// the session's object cache, which sets the server's OID on it after the commit.
    /// </summary>
    [Serializable]
    public sealed class Coupler
    {
        public int OID { get; private set; }

        /// <summary>True when no object is referred to.</summary>
        public bool IsEmpty
        {
            get { return OID == 0; }
        }

        /// <summary>True when an object is referred to.</summary>
        public bool IsLoaded
        {
            get { return OID != 0; }
        }

        public void SetOID(int nOid, Session session)
        {
            OID = nOid;
            if (nOid < 0 && session != null)
                session.ObjectCache.AddNewlyCreatedCoupler(this);
        }

        public override string ToString()
        {
            return OID.ToString();
        }
    }
}
