/*
 * A node of the user tree. It keeps its users and child groups in name-keyed collections, and as a
 * collection it lists child groups before users for keys, values and name lookup. Add and Remove
 * accept only User items, and removal goes through DeleteUser by name. IsUniqueName checks a name
 * against the parent's child groups and users by calling the parent back with a marker group whose
 * Identity is long.MinValue. Start and Stop walk the child groups recursively, and Start hands
 * each one the server's PermissionManager.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Permission
{
    public sealed class UserGroup : BaseObjCollection<IBaseObject>
    {
        #region Property

        /// <summary>
        /// Set on every child group by Start from the server's manager.
        /// </summary>
        [JsonIgnore]
        public PermissionManager PermissionManager { get; set; }

        ObjectCollection<UserGroup, User> _users;

        public ObjectCollection<UserGroup, User> Users { get => _users ?? (_users = new ObjectCollection<UserGroup, User>(this)); set => _users = value; }

        [JsonIgnore]
        public BaseObjCollection<Permission> Permissions { get; set; }

        private ObjectCollection<UserGroup, UserGroup> _userGroups;
        public ObjectCollection<UserGroup, UserGroup> UserGroups { get => _userGroups ?? (_userGroups = new ObjectCollection<UserGroup, UserGroup>(this)); set => _userGroups = value; }
        #endregion

        #region Ctor

        public UserGroup() { }

        public UserGroup(string name) { this.Name = name; }
        #endregion

        #region Function

        /// <summary>
        /// Returns only the users held directly by this group, not those of its subgroups.
        /// </summary>
        public List<User> GetUsers()
        {
            return Users.Values;
        }

        /// <summary>
        /// The User constructor hashes the password. Any exception during creation or insertion
        /// yields null, which PermissionServer.Init turns into a false result.
        /// </summary>
        internal User AddUser(string name, string password, UserGroup userGroup, Level level, string description = null)
        {
            try
            {
                User user = new User(name, password, userGroup, level, description);
                Users.Add(user);
                return user;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Override

        public override void Add(object item)
        {
            User user = ObjectConvertHelper.Cast<User>(item);
            if (user == null)
                return;

            Users.Add(user);
        }

        /// <summary>
        /// Removal looks the user up by name, so any User object with a matching name removes the
        /// stored one.
        /// </summary>
        public override void Remove(object item)
        {
            User user = ObjectConvertHelper.Cast<User>(item);
            if (user == null)
                return;

            DeleteUser(user.Name);
        }

        internal bool DeleteUser(string name)
        {
            var user = Users[name];
            // An unknown name returns false without touching the collection.
            if (user == null) return false;
            return Users.Remove(user);
        }

        public bool ModifyUser(string name, string passWord)
        {
            return true;
        }

        public override IBaseObject this[string name]
        {
            get
            {
                var userGroup = UserGroups[name];
                // A child group takes precedence over a user with the same name.
                return (IBaseObject)userGroup ?? Users[name];
            }
        }
        #endregion

        #region Protected

        public override List<string> GetKeys()
        {
            // Keys list child group names first, then user names.
            var keys = UserGroups.Keys;
            keys.AddRange(Users.Keys);
            return keys;
        }

        public override List<IBaseObject> GetValues()
        {
            var ret = UserGroups.Values.OfType<IBaseObject>().ToList();
            ret.AddRange(Users.Values.OfType<IBaseObject>().ToList());
            return ret;
        }

        /// <summary>
        /// Called with a real parent P, this asks P.IsUniqueName with a marker group whose Identity
        /// is long.MinValue. P, seeing the marker, checks its own child groups and users. For
        /// example, a new name "ops" under P is unique only if P has neither a subgroup nor a user
        /// named "ops".
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null)
            {
                if (parent.Identity == long.MinValue)
                {
                    {
                        return (UserGroups[name] == null &&

                                Users[name] == null);
                    }
                }
                else
                {
                    return parent.IsUniqueName(name, new UserGroup() { Identity = long.MinValue });
                }
            }

            // With no parent, every name is accepted.
            return true;
        }

        #endregion

        /// <summary>
        /// Only child groups are visited; the group Start is called on gets no PermissionManager
        /// assigned here.
        /// </summary>
        public void Start(PermissionServer server)
        {
            foreach (var group in UserGroups)
            {
                group.PermissionManager = server.PermissionManager;
                group.Start(server);
            }
        }

        public void Stop()
        {
            foreach (var group in UserGroups)
            {
                group.Stop();
            }
        }
    }
}
