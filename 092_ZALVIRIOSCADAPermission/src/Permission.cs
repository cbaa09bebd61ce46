/*
 * Grants and revokes users on a named permission by keeping two views in step: the
 * semicolon-separated UserNames string, which is serialized, and the Users dictionary, which is
 * not. Grant and UnGrant update both views, tell the User object to add or drop this permission,
 * and raise item notifications. Init rebuilds the dictionary from the string after loading. The
 * base collection's Add and Remove map onto Grant and UnGrant.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Permission
{
    public class Permission  : BaseItemsObjCollection
    {
        /// <summary>
        /// Left out of JSON, so after deserialization this is empty until Init fills it from
        /// UserNames.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, User> Users
        {
            get => _users;
            set
            {
                if (_users == value)
                    return;

                _users = value;
                OnPropertyChanged(nameof(Users));
            }
        }

        private string _userNames;
        public string UserNames
        {
            get => _userNames;
            set
            {
                if (_userNames != value)
                {
                    _userNames = value;
                    OnPropertyChanged(nameof(UserNames));
                }
            }

        }

        public Permission(string name)
        {
            Name = name;
        }

        public void UnGrant(string name)
        {
            // A null UserNames returns early, so no notification is raised. For example, "a;b"
            // with name "a" becomes "b".
            var users = UserNames?.Trim().Split(';').ToList();
            if (users == null)
                return;

            if (users.Contains(name))
            {
                users.Remove(name);
            }
            // Rewritten even when the name was absent, which also strips outer whitespace left by
            // Trim.
            UserNames = string.Join(";", users);

            if (Users.ContainsKey(name))
            {
                Users[name].RemovePermission(this);
                Users.Remove(name);
            }

            NotifyItemRemoved(name);
        }

        public bool Grant(User user)
        {
            // An empty list becomes just the name; otherwise the name is appended only if missing,
            // so "a" plus "b" gives "a;b".
            if (string.IsNullOrEmpty(UserNames))
            {
                UserNames = user.Name;
            }
            else
            {
                var users = UserNames.Trim().Split(';').ToList();
                if (!users.Contains(user.Name))
                    users.Add(user.Name);
                UserNames = string.Join(";", users);
            }

            if (!Users.ContainsKey(user.Name))
                Users.Add(user.Name, user);

            user.AddPermission(this);

            NotifyItemAdded(user.Name);

            // There is no failing path, so this always returns true.
            return true;
        }

        /// <summary>
        /// Users must not already hold these names, because Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        internal void Init(Dictionary<string, User> userNameMap)
        {
            if (string.IsNullOrEmpty(UserNames) || userNameMap == null)
                return;

            var users = UserNames.Trim().Split(';').ToList();
            foreach (var user in userNameMap.Values)
            {
                if (users.Contains(user.Name))
                {
                    Users.Add(user.Name, user);
                    user.AddPermission(this);
                }
            }
        }

        private Dictionary<string, User> _users = new Dictionary<string, User>();

        public override void Dispose()
        {
        }

        public override bool IsValidName(string name)
        {
            return true;
        }

        public override void Add(object item)
        {
            // The name is looked up through a parent PermissionManager. Unknown names, or a parent
            // of another type, are ignored silently.
            var userName = Convert.ToString(item);
            if (FindUser(userName, out var user))
            {
                Grant(user);
            }
        }

        private bool FindUser(string name, out User user)
        {
            user = null;
            if (name != null)
            {
                if (Parent is PermissionManager manager)
                {
                    user = manager.FindUser(name);
                }
            }
            return user != null;
        }

        public override void Clear()
        {
            // Bulk changes are refused; users change one at a time through Add and Remove.
            throw new NotSupportedException();
        }

        public override void Remove(object item)
        {
            var userName = Convert.ToString(item);
            UnGrant(userName);
        }

        public override void Replace(object item)
        {
            throw new NotSupportedException();
        }
    }
}
