using System.ServiceModel;
using System.Threading;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// Simple class to hold information about a Session Sevice client
    /// </summary>
    internal class SessionCacheInfo
    {
        /// <summary>
        /// Only the address takes part in equality and hashing. Session, client id and thread id
        /// are payload carried along with the key.
        /// </summary>
        private readonly Session _session;
        private readonly EndpointAddress _address;
        private readonly string _clientId;
        private readonly int _threadId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheInfo"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="address">The address.</param>
        /// <param name="clientId">The client id.</param>
        internal SessionCacheInfo(Session session, EndpointAddress address, string clientId)
        {
             _session = session;
             _address = address;
             _clientId = clientId;
             // Records the thread that builds the entry, not the thread that later reads it. A
             // cache entry therefore stays tied to the thread that created it.
             _threadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheInfo"/> class.
        /// </summary>
        /// <param name="address">The address.</param>
        internal SessionCacheInfo(EndpointAddress address)
        {
            // Address-only instance with no session and an empty client id. Because equality uses
            // only the address, it can be used as a probe to find a cached entry for the same
            // endpoint.
            _session = null;
            _address = address;
            _clientId = string.Empty;
            _threadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Gets the session.
        /// </summary>        
        internal Session Session
        { 
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Gets the service endpoint address.
        /// </summary>        
        internal EndpointAddress EndpointAddress
        { 
            get
            {
                return _address;
            }
        }

        /// <summary>
        /// Gets the client id.
        /// </summary>        
        internal string ClientId
        { 
            get
            {
                return _clientId;
            }
        }

        /// <summary>
        /// Gets the session id.
        /// </summary>        
        internal string SessionId
        {
            get
            {
                // Returns an empty string rather than null when there is no session, so callers
                // can compare it without a null check.
                return _session != null ? _session.SessionId : string.Empty;
            }
        }

        /// <summary>
        /// Gets the thread id of the owning thread
        /// </summary>        
        internal int ThreadId
        {
            get
            {
                return _threadId;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Exact type check, so an instance of a derived type is never equal to a
            // SessionCacheInfo, even with the same address.
            if (obj.GetType() != typeof(SessionCacheInfo))
                return false;
            return Equals((SessionCacheInfo)obj);
        }

        /// <summary>
        /// Determines whether the specified <see cref="SessionCacheInfo"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SessionCacheInfo"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="SessionCacheInfo"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(SessionCacheInfo other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
               return true;
            // The static object.Equals treats two null addresses as equal and otherwise defers to
            // EndpointAddress equality. Client, session and thread are ignored here.
            return Equals(other._address, _address);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Must hash only the address to stay consistent with Equals. A null address hashes to
            // 0, so all such entries share one bucket.
            return _address != null
                ? _address.GetHashCode()
                : 0;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(SessionCacheInfo left, SessionCacheInfo right)
        {
            // Calls the static object.Equals, not ==, to avoid infinite recursion. It returns true
            // for two nulls and false for one null before calling the virtual Equals.
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(SessionCacheInfo left, SessionCacheInfo right)
        {
            return !Equals(left, right);
        }
    }
}
