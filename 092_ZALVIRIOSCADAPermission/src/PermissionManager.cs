/*
 * Holds the permission configuration: a tree of user groups under RootUserGroup, a system and an
 * ordinary permission collection, and a TokenManager for login sessions. Seen as a collection, it
 * puts system permissions first for keys, values and name lookup, and Add places new permissions
 * in the system collection. Init builds a name-to-user map over the whole group tree and hands it
 * to every permission, so users must already be loaded when Init runs. Start and Stop pass on to
 * the group tree and the token manager, and Start expects Parent to be a PermissionServer.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Helper;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Permission.Ruler;

namespace ZALVIRIO.SCADA.Permission
{
    public class PermissionManager : BaseObjCollection<IBaseObject>
    {
        #region Fields

        private UserGroup _rootUserGroup;

        #endregion

        #region Properties

        public UserGroup RootUserGroup
        {
            // Lazily creates a root group named "User" whose parent is this manager, so FindUser
            // and the other tree walks always have a root to start from.
            get => _rootUserGroup ?? (_rootUserGroup = new UserGroup("User") { Parent = this });
            set
            {
                _rootUserGroup = value;
                OnPropertyChanged(nameof(RootUserGroup));
            }
        }

        private ObjectCollection<PermissionManager, Permission> _permissions;

        public ObjectCollection<PermissionManager, Permission> Permissions
        {
            get => _permissions ?? (_permissions = new ObjectCollection<PermissionManager, Permission>(this));
            set
            {
                _permissions = value;
                OnPropertyChanged(nameof(Permissions));
            }
        }

        #region SysPermission

        private ObjectCollection<PermissionManager, Permission> _sysPermission;

        public ObjectCollection<PermissionManager, Permission> SysPermissions
        {
            get => _sysPermission ?? (_sysPermission = new ObjectCollection<PermissionManager, Permission>(this));
            set
            {
                _sysPermission = value;
                OnPropertyChanged(nameof(SysPermissions));
            }
        }

        #endregion

        private PermissionCommand _permissionCommand;

        [JsonIgnore]
        public PermissionCommand PermissionCommand { get => _permissionCommand; }

        [JsonIgnore]
        public string MellariaTokenHead => "Mellaria_";

        [MessageJsonInclude]
        [JsonIgnore]
        public TokenManager TokenManger { get; set; } = new TokenManager();

        #endregion

        #region ctor

        public PermissionManager()
        {
            Name = "Permission";
            TokenManger.Name = nameof(TokenManger);
            // TokenManager.FindUser resolves users only when its Parent is a PermissionManager, so
            // this link is what lets incoming tokens be matched to users.
            TokenManger.Parent = this;
            // PermissionServer.Command hands out this command object, so it must exist from
            // construction on.
            _permissionCommand = new PermissionCommand("PermissionCommand") { Parent = this };
        }

        #endregion

        #region Override
        /// <summary>
        /// One shared map is built once and passed to each permission, system permissions first,
        /// then ordinary ones.
        /// </summary>
        internal void Init()
        {
            var dd = GetUserNameMap();
            var permissions = GetAllPermissions();
            foreach (var p in permissions)
            {
                p.Init(dd);
            }
        }

        public void Start()
        {
            // Parent is cast with as, so a parent that is not a PermissionServer passes null down
            // to the group tree.
            RootUserGroup.Start(Parent as PermissionServer);
            TokenManger.Start();
        }

        public void Stop()
        {
            RootUserGroup.Stop();
            TokenManger.Stop();
        }

        public void Exit()
        {

        }

        #endregion

        #region Function

        /// <summary>
        /// Walks the tree depth first; on duplicate names the first user met is kept, with a
        /// group's own users coming before its subgroups.
        /// </summary>
        public Dictionary<string, User> GetUserNameMap()
        {
            Dictionary<string, User> ret = new Dictionary<string, User>();
            InitMap(RootUserGroup, ret);
            return ret;
        }

        public User FindUser(string userName)
        {
            return FindUser(userName, RootUserGroup);
        }

        /// <summary>
        /// A group's own users are checked before its subgroups are searched, and the first match
        /// is returned. For example, if "op" exists in the root and in a child group, the root's
        /// user is returned; if no user matches, the result is null.
        /// </summary>
        private User FindUser(string userName, UserGroup userGroup)
        {
            foreach (var p in userGroup.Users)
            {
                if (p.Name == userName)
                {
                    return p;
                }
            }

            foreach (var p in userGroup.UserGroups)
            {
                var user = FindUser(userName, p);
                if (user != null)
                {
                    return user;
                }
            }
            return null;
        }

        private void InitMap(UserGroup userGroup, Dictionary<string, User> dic)
        {
            // Lets the recursion accept a missing group without throwing.
            if (userGroup == null)
            {
                return;
            }

            foreach (var p in userGroup.Users)
            {
                // Skips later users whose name is already mapped instead of letting Dictionary.Add
                // throw on the duplicate key.
                if (!dic.ContainsKey(p.Name))
                {
                    dic.Add(p.Name, p);
                }
            }

            foreach (var p in userGroup.UserGroups)
            {
                InitMap(p, dic);
            }
        }

        #endregion

        #region Protected

        public override List<string> GetKeys()
        {
            // Keys come out with the system permission names first, then the ordinary ones.
            var keys = SysPermissions.Keys;
            keys.AddRange(Permissions.Keys);
            return keys;
        }

        public override List<IBaseObject> GetValues()
        {
            var ret = SysPermissions.Values.OfType<IBaseObject>().ToList();
            ret.AddRange(Permissions.Values.OfType<IBaseObject>().ToList());
            return ret;
        }

        public override IBaseObject this[string name]
        {
            get
            {
                // A system permission shadows an ordinary permission of the same name; the
                // ordinary collection is consulted only when the system lookup yields null.
                var rule = SysPermissions[name];
                return rule ?? Permissions[name];
            }
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Returns a new list, system permissions first, which Init uses to reach every permission.
        /// </summary>
        public List<Permission> GetAllPermissions()
        {
            List<Permission> permissions = new List<Permission>();
            foreach (var p in SysPermissions)
            {
                permissions.Add(p);
            }

            foreach (var p in Permissions)
            {
                permissions.Add(p);
            }

            return permissions;
        }

        public override void Add(object item)
        {
            // If the cast yields null, nothing is added; every permission added through this path
            // lands in SysPermissions, never in Permissions.
            var permission = ObjectConvertHelper.Cast<Permission>(item);
            if (permission != null)
            {
                SysPermissions.Add(permission);
            }
        }
    }
}
