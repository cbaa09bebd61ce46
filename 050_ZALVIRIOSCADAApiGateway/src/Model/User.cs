using System;
using System.Security.Principal;

namespace ZALVIRIO.SCADA.ApiGateway.Model
{

    /// <summary>
    /// 身份标识类.
    /// </summary>
    /// <typeparam name="TKey">The type of the t key.</typeparam>
    public class UserIdentity<TKey> : IIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserIdentity{TKey}"/> class.
        /// </summary>
        /// <param name="user">The user.</param>
        public UserIdentity(IUser<TKey> user)
        {
            // A null user leaves the identity unauthenticated, with a default UserId and a null
            // Name.
            if (user != null)
            {
                IsAuthenticated = true;
                UserId = user.UserId;
                Name = user.UserName.ToString();
            }
        }

        /// <summary>
        /// Gets the type of the authentication.
        /// </summary>
        /// <value>The type of the authentication.</value>
        public string AuthenticationType => "CustomAuthentication";

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public TKey UserId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is authenticated.
        /// </summary>
        /// <value><c>true</c> if this instance is authenticated; otherwise, <c>false</c>.</value>
        public bool IsAuthenticated
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// 账户对象.
    /// </summary>
    /// <typeparam name="TKey">The type of the t key.</typeparam>
    public class UserPrincipal<TKey> : IPrincipal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserPrincipal{TKey}"/> class.
        /// </summary>
        /// <param name="identity">The identity.</param>
        public UserPrincipal(UserIdentity<TKey> identity)
        {
            Identity = identity;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserPrincipal{TKey}"/> class.
        /// </summary>
        /// <param name="user">The i user.</param>
        public UserPrincipal(IUser<TKey> user)
            : this(new UserIdentity<TKey>(user))
        {
        }

        /// <summary>
        /// Gets the identity.
        /// </summary>
        /// <value>The identity.</value>
        public UserIdentity<TKey> Identity
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true if the principal object is a member of the specified
        ///  role. Otherwise, returns false
        ///
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns>status</returns>
        bool IPrincipal.IsInRole(string role)
        {
            // Always throws, so role-based authorization cannot be used with this principal.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets information about the identity of the current principal.
        /// </summary>
        /// <value>The identity.</value>
        IIdentity IPrincipal.Identity => this.Identity;
    }


    public class Users : IUser<int>
    {
        public Users()
        {
        }
        /// <summary>
        /// Every named column must exist in the reader. DBNull in UserId, IsActive or Permissions
        /// throws, while in UserName or Password it gives an empty string.
        /// </summary>
        public Users(System.Data.IDataReader dr)
        {
            UserId = Convert.ToInt32(dr["UserId"]);
            UserName = Convert.ToString(dr["UserName"]);
            Password = Convert.ToString(dr["Password"]);
            IsActive = Convert.ToBoolean(dr["IsActive"]);
            Permissions = Convert.ToInt32(dr["Permissions"]);
        }

        /// <summary>
        /// Gets the identifier of the user.
        /// </summary>
        /// <value>The identifier of the user.</value>
        public int UserId
        {
            get; set;
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get; set;
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get; set;
        }

        /// <summary>
        /// 是否可用.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get; set;
        }

        /// <summary>
        /// 权限级.
        /// </summary>
        /// <value>The permissions.</value>
        public int Permissions
        {
            get; set;
        }
    }
}
