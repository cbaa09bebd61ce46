/*
 * Exposes user, permission and session operations for a permission manager as methods callable
 * from scripts and the API. Most calls take a token id, which VerifyToken resolves into the
 * calling user through the parent PermissionManager's token manager. Changes to another user are
 * allowed only when the caller's level is strictly higher than the target's. Mutations act on the
 * users and permissions the manager holds, and a successful mutation ends by calling Save, which
 * writes the grandparent PermissionServer to its file. Login, password change, user addition and
 * user deletion also raise events under module "Permission" on the project's event server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.IOCore.Command;

using Logger = ZALVIRIO.SCADA.Common.Log.Logger;

namespace ZALVIRIO.SCADA.Permission
{
    public class PermissionCommand : BaseObject, IBaseCommand
    {
        /// <summary>
        /// Resolves the manager by casting Parent, so it is null when this command is not parented
        /// to a PermissionManager; most methods dereference it without a check and would then
        /// throw.
        /// </summary>
        private PermissionManager PermissionManager => Parent as PermissionManager;

        public override string FullName
        {
            get { return Name; }
        }

        /// <summary>
        /// The default name is used when the command is created without an explicit name.
        /// </summary>
        public PermissionCommand(string name = "PermissionCommand")
        {
            Name = name;
        }

        /// <summary>
        /// Returns an empty string rather than null both when the token does not resolve to a user
        /// and when the user's name is empty.
        /// </summary>
        public string GetCurrentUserName(string tokenid)
        {
            var user = VerifyToken(tokenid);
            if (string.IsNullOrEmpty(user?.Name))
            {
                return string.Empty;
            }

            return user?.Name;
        }

        [Script(VisibleLevel.BrowseOperate, "登录", "name:用户名（string）", "password:密码（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult Login(string name, string password)
        {
            var result = new InvokeResult()
            {
                IsSuccess = false
            };

            // The license limit is checked before the arguments are validated, so a full license
            // refuses even an empty name. Example: with MaxUserCount 5 and 5 live tokens, the
            // count 5 is not below 5 and the call fails. When no license info or no MaxUserCount
            // exists, there is no limit.
            var licenseInfo = SoftAuthorizationManager.AuthorizationInfo?.LicenseInfo;
            if (licenseInfo != null && licenseInfo.MaxUserCount != null)
            {
                var currentLoginCount = PermissionManager.TokenManger.TokenCount();
                if (currentLoginCount >= (licenseInfo?.MaxUserCount ?? 0))
                {
                    result.Message = "license count is not enough";
                    return result;
                }
            }

            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                result.Message = "invalid parameter";
                return result;
            }

            try
            {
                // An unknown user gets the same message as a wrong password, so the two cases read
                // the same to the caller.
                var user = GetUser(name);

                if (user == null)
                {
                    result.Message = "用户名或密码错误";
                    return result;
                }
                else
                {
                    // Password checking is left to the User object; this method only turns a
                    // successful check into a token.
                    var invokeResult = user.Login(name, password);
                    if (invokeResult.IsSuccess) // 判断是否验证成功， 成功则返回消息标识
                    {
                        var token = PermissionManager.TokenManger.CreateToken(user);
                        if (token == null)
                        {
                            // The token is created only after the password check, so a failed
                            // token creation does not count toward the license limit on the next
                            // login.
                            invokeResult.IsSuccess = false;
                            invokeResult.Message = "fail to create token";
                            return invokeResult;
                        }

                        invokeResult.Message = token.Id;
                        Logger.Info(name + " 登录成功");

                        //eventServer auth 
                        var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
                        var eventData = new EventArg { FullName = user.FullName };
                        eventServer.Trigger(
                            new EventInfo { ModuleName = "Permission", EventName = "Login" },
                            eventData
                        );

                        return new PermissionResponseInvokeResult<object>()
                        {
                            IsSuccess = invokeResult.IsSuccess,
                            Message = invokeResult.Message,
                            ErrorCode = invokeResult.ErrorCode,
                            Data = new { AutoLogOffInterval = user.AutoLogOffInterval }
                        };
                    }

                    return invokeResult;
                }
            }
            catch (Exception e)
            {
                return new InvokeResult()
                {
                    IsSuccess = false,
                    Message = e.Message
                };
            }
        }

        [Script(VisibleLevel.BrowseOperate, "退出登录", "tokenId:tokenId（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult Logout(string tokenId)
        {
            var result = new InvokeResult
            {
                IsSuccess = false
            };
            try
            {
                if (string.IsNullOrEmpty(tokenId)) result.Message = "invalid parameter";
                var logoutResult = PermissionManager.TokenManger.Logout(tokenId);
                result.Message = $"Logout reslut is {logoutResult}";
                result.IsSuccess = logoutResult;
                return result;
            }
            catch (Exception e)
            {
                return new InvokeResult()
                {
                    IsSuccess = false,
                    Message = e.Message
                };
            }
        }

        [Script(VisibleLevel.Public, "获取所有用户名字", "返回：所有用户名字集合（List<string>）")]
        [API]
        public List<string> GetAllUserNames()
        {
            try
            {
                return PermissionManager.GetUserNameMap().Keys.ToList();
            }
            catch
            {
                return null;
            }
        }

        [Script(VisibleLevel.BrowseOperate, "修改密码", "tokenId:tokenId（string）", "oldPassword:老密码（string）", "newPassword:新密码（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult ModifyPassword(string tokenId, string oldPassword, string newPassword)
        {
            var result = new InvokeResult() { IsSuccess = false };
            try
            {
                if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(oldPassword) ||
                    string.IsNullOrEmpty(newPassword))
                {
                    result.Message = "invalid parameter";
                    return result;
                }

                var user = VerifyToken(tokenId);
                if (user == null)
                {
                    result.Message = "用户名或密码错误";
                    return result;
                }
                else
                {
                    Logger.Info("正尝试修改密码!");
                    // Only IsSuccess is taken from the user's result, so its message is not passed
                    // on.
                    result.IsSuccess = user.ModifyPassword(oldPassword, newPassword).IsSuccess;
                    var tips = result.IsSuccess ? "成功" : "失败";
                    Logger.Info("修改密码" + tips + "!");
                    if (result.IsSuccess)
                    {
                        // The PasswordChanged event fires only when the change succeeded.
                        var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
                        var eventData = new EventArg { FullName = user.FullName };
                        eventServer.Trigger(
                            new EventInfo { ModuleName = "Permission", EventName = "PasswordChanged" },
                            eventData
                        );
                    }
                }
            }
            catch (Exception e)
            {
                result.Message = e.Message;
            }


            // Save runs after the try block, so once IsSuccess has been set to true, an exception
            // raised later while triggering the event leaves the success flag set and the data is
            // still saved.
            if (result.IsSuccess)
            {
                return Save();
            }

            return result;
        }

        [Script(VisibleLevel.Public, "获取所有权限名称", "返回：所有权限名称集合（List<string>）")]
        [API]
        public List<string> GetAllPermissionNames()
        {
            var permissions = PermissionManager.GetAllPermissions();
            if (permissions == null) return null;
            return permissions.Select(m => m.Name).ToList();
        }

        /// <summary>
        /// Each permission becomes a dictionary with the keys "name" and "desc", for callers that
        /// expect plain key/value data.
        /// </summary>
        public List<Dictionary<string, object>> GetAllPermissions()
        {
            var permissions = PermissionManager.GetAllPermissions();
            if (permissions == null) return null;
            return permissions.Select(m => new Dictionary<string, object>() { { "name", m.Name }, { "desc", m.Description } }).ToList();
        }

        /// <summary>
        /// Data is an anonymous object holding the name, the level both as enum and as text, and
        /// the names of the permissions granted to the user.
        /// </summary>
        public InvokeResult GetCurrentUserInfo(string tokenId)
        {
            var result = new PermissionInvokeResult();
            if (string.IsNullOrEmpty(tokenId))
            {
                result.Message = "token is empty";
                result.IsSuccess = false;
                return result;
            }

            var validToken = VerifyToken(tokenId);
            if (validToken == null)
            {
                result.Message = "verify token failed";
                result.IsSuccess = false;
                return result;
            }

            result.Data = new
            {
                name = validToken.Name,
                level = validToken.UserLevel,
                levelStr = validToken.UserLevel.ToString(),
                permissions = validToken.Permissions.Select(p => p.Name).ToList()
            };
            return result;
        }

        /// <summary>
        /// Replaces the target's whole permission set instead of adding to it: every listed
        /// permission is granted and every other one is revoked. Example: with permissions A and B
        /// and the list ["A"], A is granted and B revoked. An empty list is accepted and revokes
        /// them all.
        /// </summary>
        public InvokeResult UpdateUserInfos(string tokenId, string userName, List<string> permissionNames)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (string.IsNullOrEmpty(tokenId) || (permissionNames == null) || string.IsNullOrEmpty(userName))
            {
                result.Message = "invalid parameter";
                return result;
            }

            // Checks that the caller's token is valid before the user is looked up;
            // VerifyUserLevel below resolves the token again for the level comparison.
            var adminInfo = VerifyToken(tokenId);
            if (adminInfo == null)
            {
                result.Message = "admin is not login";
                return result;
            }

            try
            {
                var user = GetUser(userName);
                if (user == null)
                {
                    result.Message = "editUser is not found";
                    return result;
                }

                // The caller must outrank the target strictly, so nobody can edit the permissions
                // of a user at their own level, including themselves.
                if (!VerifyUserLevel(tokenId, user))
                {
                    result.Message = "user level is not enough";
                    return result;
                }

                var permissions = PermissionManager?.GetAllPermissions();
                if (permissions != null)
                    foreach (var permission in permissions)
                        if (permissionNames.Contains(permission.Name))
                            permission.Grant(user);
                        else
                            permission.UnGrant(userName);
                result.IsSuccess = true;
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.Message = ex.Message;
                return result;
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        /// <summary>
        /// Lists only users whose level is strictly below the caller's, so the caller and their
        /// peers are left out. Returns null when there are no users, when the token is missing or
        /// invalid, or on an exception.
        /// </summary>
        public object GetUserInfos(string tokenId)
        {
            var userMap = PermissionManager.GetUserNameMap();
            if (userMap.Count == 0) return null;
            try
            {
                if (string.IsNullOrEmpty(tokenId)) return null;
                var currentUser = VerifyToken(tokenId);
                if (currentUser == null) return null;
                if (userMap.Count == 0) return null;
                var users = userMap.Select(m => m.Value).ToList();
                var conlistUser = new List<User>();
                foreach (var user in users)
                {
                    if (currentUser.UserLevel > user.UserLevel)
                    {
                        conlistUser.Add(user);
                    }
                }
                // The projection is a lazy LINQ query, so it runs when the caller enumerates the
                // result, outside this try block.
                return conlistUser.Select(t => new
                {
                    UserName = t.Name,
                    UserLevel = t.UserLevel,
                    Permissions = t.Permissions.Select(p => p.Name).ToList(),
                    AutoLogOffInterval = t.AutoLogOffInterval,
                    Description = t.Description
                });
            }
            catch
            {
                return null;
            }
        }

        [Script(VisibleLevel.Public, "获取拥有这个权限的所有用户 ", "tokenId:tokenId（string）", "permissionName:权限名（string）", "返回：用户集合（List<string>）")]
        [API]
        public List<string> GetUsersWithPermission(string tokenId, string permissionName)
        {
            try
            {
                if (string.IsNullOrEmpty(permissionName) || string.IsNullOrEmpty(tokenId)) return null;

                var currentUser = VerifyToken(tokenId);
                if (currentUser == null) return null;
                var permission =
                    PermissionManager.GetAllPermissions().FirstOrDefault(item => item.Name == permissionName);
                var users = new List<string>();
                // permission.Users is keyed by user name and holds User values, which supply the
                // level compared below.
                if (permission?.Users.Keys != null)
                    users.AddRange(from item in permission.Users
                                   where currentUser.UserLevel > item.Value.UserLevel
                                   select item.Value.Name);
                return users;
            }
            catch
            {
                return null;
            }
        }

        [Script(VisibleLevel.Public, "获取用户拥有的所有权限", "tokenId:tokenId（string）", "userName:用户名（string）", "返回：用户权限集合（List<string>）")]
        [API]
        public List<string> GetPermissionsWithUser(string tokenId, string userName)
        {
            try
            {
                if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(userName)) return null;

                var user = GetUser(userName);
                if (user == null) return null;

                return VerifyUserLevel(tokenId, user) ? user.GetPermission().Select(m => m.Name).ToList() : null;
            }
            catch
            {
                return null;
            }
        }

        [Script(VisibleLevel.Top, "添加用户", "tokenId:操作者的TokenId（string）", "name:新用户的名字（string）", "password:新用户的密码（string）", "description:描述（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult AddUser(string tokenId, string name, string password, string description = null)
        {
            return AddUser(tokenId, name, password, PermissionManager.RootUserGroup.FullName, Level.Normal, default, description);
        }

        /// <summary>
        /// The group is given by full name and searched through the whole group tree. Permissions
        /// named in permissionName are granted after the user is created.
        /// </summary>
        public InvokeResult AddUser(string tokenId, string name, string password, string userGroupName, Level level,
            List<string> permissionName = null, string description = null)
        {
            var result = new InvokeResult() { IsSuccess = false };
            if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) ||
                string.IsNullOrEmpty(userGroupName))
            {
                result.Message = "invalid parameter";
                return result;
            }

            try
            {
                var group = FindGroup(userGroupName);
                if (group == null)
                {
                    result.Message = "can not find group";
                    return result;
                }

                var adminUser = VerifyToken(tokenId);
                if (adminUser == null)
                {
                    result.Message = "can not find user";
                    return result;
                }

                // The caller's level, taken as an integer, must be greater than 1 and at least the
                // requested level. Example: if a caller's level converts to 1, the call is refused
                // whatever level is requested.
                var adminLevel = (int)adminUser.UserLevel;
                if (adminLevel > 1 && adminLevel >= (int)level)
                {
                    // The group's AddUser returns null when it does not create the user, which is
                    // reported as a failure.
                    var user = group.AddUser(name, password, group, level, description);
                    if (user != null)
                    {
                        // Permission grants and the UserAdded event happen only after the user
                        // exists in the group.
                        AddUserToPermission(user, permissionName);
                        result.IsSuccess = true;
                        result.Message = "add user success";
                        Logger.Info("新用户 " + name + " 添加成功");

                        //eventServer auth 
                        var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
                        var eventData = new EventArg { FullName = user.FullName };
                        eventServer.Trigger(
                            new EventInfo { ModuleName = "Permission", EventName = "UserAdded" },
                            eventData
                        );
                    } else
                    {
                        result.Message = "fail to add user";
                    }
                }
                else
                {
                    result.Message = "user level is not enough";
                }
            }
            catch (Exception e)
            {
                result.Message = e.Message;
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        [Script(VisibleLevel.Top, "删除用户", "tokenId:操作者的TokenId（string）", "name:用户名（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult DeleteUser(string tokenId, string name)
        {
            var result = new InvokeResult { IsSuccess = false };
            try
            {
                if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(name))
                {
                    result.Message = "invalid parameter";
                    return result;
                }

                var userMap = PermissionManager?.GetUserNameMap();
                if (userMap == null || !userMap.ContainsKey(name))
                {
                    result.Message = "have no this user";
                }
                else
                {
                    if (VerifyUserLevel(tokenId, userMap[name]))
                        try
                        {
                            DeleteUser(name);
                            result.IsSuccess = true;
                            result.Message = "delete user is success";
                        }
                        catch (Exception e)
                        {
                            result.Message = e.Message;
                        }
                    else
                        result.Message = "user level is not enough";
                }
            }
            catch (Exception e)
            {
                result.Message = e.Message;
            }

            if (result.IsSuccess) return Save();
            return result;
        }
        /// <summary>
        /// Unlike ModifyPassword, no old password is needed; the check is that the caller strictly
        /// outranks the target user.
        /// </summary>
        public InvokeResult ResetPassword(string tokenId, string userName, string newPassword)
        {
            var result = new InvokeResult { IsSuccess = false };
            try
            {
                if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(userName) ||
                    string.IsNullOrEmpty(newPassword))
                {
                    result.Message = "invalid parameter";
                    return result;
                }

                var user = GetUser(userName);
                if (user == null)
                {
                    result.Message = "can not find user";
                    return result;
                }

                if (!VerifyUserLevel(tokenId, user))
                {
                    result.Message = "user level is not enough";
                    return result;
                }

                result.IsSuccess = user.ResetPassword(newPassword).IsSuccess;
            }
            catch (Exception e)
            {
                result.Message = e.Message;
            }

            if (result.IsSuccess) return Save();
            return result;
        }
        /// <summary>
        /// Names missing from the name map are skipped without error. The call succeeds if the
        /// caller outranks at least one listed user, and only those users are granted. Example:
        /// with ["a","b"] and a caller who outranks only a, a is granted and the result reports
        /// success.
        /// </summary>
        public InvokeResult GrantPermission(string tokenId, List<string> nameList, string permissionName)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (nameList == null || nameList.Count == 0 || string.IsNullOrEmpty(permissionName) || string.IsNullOrEmpty(tokenId))
            {
                result.Message = "invalid parameter";
                return result;
            }

            var users = new List<User>();

            // The manager is null-checked here with ?., unlike in most other methods.
            var userMap = PermissionManager?.GetUserNameMap();
            var permissions = PermissionManager?.GetAllPermissions();

            foreach (var name in nameList)
                if (userMap != null && userMap.ContainsKey(name))
                    users.Add(userMap[name]);

            try
            {
                var granted = false;
                foreach (var t in users)
                    if (VerifyUserLevel(tokenId, t))
                    {
                        granted = true;
                        if (permissions != null)
                            foreach (var permission in permissions)
                                if (permission.Name == permissionName)
                                {
                                    permission.Grant(t);
                                    // Only the first permission whose name matches is granted,
                                    // because the loop stops there.
                                    break;
                                }
                    }
                        

                result.IsSuccess = granted;
                result.Message = granted ? "unGrant success" : "user level is not enough";
            }
            catch
            {
                result.Message = "unGrant fail";
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        [Script(VisibleLevel.Top, "给用户授权", "tokenId:操作者的TokenId（string）", "name:用户名（string）", "permissionsNames:权限名称集合（List<string>）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult Grant(string tokenId, string name, IList<string> permissionsNames)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (permissionsNames == null || permissionsNames.Count == 0 || string.IsNullOrEmpty(tokenId) ||
                string.IsNullOrEmpty(name))
            {
                result.Message = "invalid parameter";
                return result;
            }

            try
            {
                foreach (var permissionsName in permissionsNames)
                {
                    var grantResult = GrantPermission(tokenId, new List<string> { name }, permissionsName);
                    if (!grantResult.IsSuccess) return grantResult;
                }

                result.IsSuccess = true;
                result.Message = "addGrant success";
                return result;
            }
            catch
            {
                result.Message = "addGrant fail";
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        /// <summary>
        /// Mirrors GrantPermission: unknown names are skipped, and success means the caller
        /// outranked at least one listed user. Every permission with a matching name is revoked,
        /// since this loop does not stop at the first match.
        /// </summary>
        public InvokeResult UnGrant(string tokenId, IList<string> nameList, string permissionName)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (nameList == null || nameList.Count == 0 || string.IsNullOrEmpty(permissionName) ||
                string.IsNullOrEmpty(tokenId))
            {
                result.Message = "invalid parameter";
                return result;
            }

            var users = new List<User>();

            var userMap = PermissionManager?.GetUserNameMap();
            var permissions = PermissionManager?.GetAllPermissions();

            foreach (var name in nameList)
                if (userMap != null && userMap.ContainsKey(name))
                    users.Add(userMap[name]);

            try
            {
                var ungranted = false;
                foreach (var t in users)
                    if (VerifyUserLevel(tokenId, t))
                    {
                        ungranted = true;
                        // The permission list is not null-checked here, so a null list throws and
                        // ends up in the catch as a failed revoke.
                        foreach (var permission in permissions)
                            if (permission.Name == permissionName)
                                permission.UnGrant(t.Name);
                    }

                result.IsSuccess = ungranted;
                result.Message = ungranted ? "unGrant success" : "user level is not enough";
            }
            catch
            {
                result.Message = "unGrant fail";
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        [Script(VisibleLevel.Top, "取消用户的权限", "tokenId:操作者的TokenId（string）", "nameList:用户名称集合（List<string>）", "permissionName:权限名（string）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult Revoke(string tokenId, IList<string> nameList, string permissionName)
        {
            return UnGrant(tokenId, nameList, permissionName);
        }

        /// <summary>
        /// The caller must outrank the target, and the new level must be strictly below the
        /// caller's own level. Example: an Administrator cannot raise a Normal user to
        /// Administrator.
        /// </summary>
        public InvokeResult UpdateUserLevel(string tokenId, string userName, string updatedLevel)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (string.IsNullOrEmpty(tokenId) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(updatedLevel))
            {
                result.Message = "invalid parameter";
                return result;
            }

            var currUser = VerifyToken(tokenId);
            if (currUser == null)
            {
                result.Message = "can not find current user";
                return result;
            }

            var user = GetUser(userName);
            if (user == null)
            {
                result.Message = "can not find current editUser";
                return result;
            }

            if (currUser.UserLevel <= user.UserLevel)
            {
                result.Message = "userLevel is not enough";
                return result;
            }

            // Parsing ignores case. An unknown level name makes Enum.Parse throw, and nothing in
            // this method catches it.
            var updatedUserLevel = (Level)Enum.Parse(typeof(Level), updatedLevel, true);
            if (updatedUserLevel >= currUser.UserLevel)
            {
                result.Message = "updatedLevel is over height";
                return result;
            }

            // The new level is assigned in memory first; Save then writes it to the file.
            user.UserLevel = updatedUserLevel;
            result.IsSuccess = true;
            if (result.IsSuccess) return Save();
            return result;
        }

        [Script(VisibleLevel.Top, "添加权限", "permissionNames:权限名称集合（IList<string>）", "level:用户等级（可选字符串：Default ，Normal ，Administrator）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult AddPermission(IList<string> permissionNames, string levelStr)
        {
            if (string.IsNullOrEmpty(levelStr))
            {
                return new InvokeResult() { IsSuccess = false };
            }

            var level = Level.Default;
            if (levelStr.ToLower() == Level.Administrator.ToString().ToLower())
            {
                level = Level.Administrator;
            }

            if (levelStr.ToLower() == Level.Normal.ToString().ToLower())
            {
                level = Level.Normal;
            }

            return AddPermission(permissionNames, level);
        }

        /// <summary>
        /// Registers the names not yet in SysPermissions, then grants every listed permission,
        /// whether new or existing, to each user whose level is exactly the given level. Higher
        /// levels are not included.
        /// </summary>
        public InvokeResult AddPermission(IList<string> permissionNames, Level level)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (permissionNames == null || permissionNames.Count == 0)
            {
                result.Message = "invalid parameter";
                return result;
            }

            // The known names are collected before new permissions are added, so a name repeated
            // in the input list would be added again.
            var allPermissionsNames = PermissionManager.SysPermissions.Values.Select(m => m.Name).ToList();

            try
            {
                foreach (var permissionName in permissionNames)
                    if (!allPermissionsNames.Contains(permissionName))
                        PermissionManager.SysPermissions.Add(new Permission(permissionName));

                var permissions = PermissionManager.SysPermissions;

                var users = PermissionManager.GetUserNameMap().Values;

                foreach (var permission in permissions)
                    if (permissionNames.Contains(permission.Name))
                        foreach (var user in users)
                            if (user.UserLevel == level)
                                permission.Grant(user);
                result.IsSuccess = true;
                result.Message = "register permission is success";
            }
            catch
            {
                result.Message = "fail to register permission";
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        [Script(VisibleLevel.Top, "删除权限", "permissionNames:权限名称集合（IList<string>）", "level:用户等级（可选字符串：Default ，Normal ，Administrator）", "返回：调用结果（InvokeResult）")]
        [API]
        public InvokeResult DeletePermission(IList<string> permissionNames, string levelStr)
        {
            if (string.IsNullOrEmpty(levelStr))
            {
                return new InvokeResult() { IsSuccess = false };
            }

            var level = Level.Default;
            if (levelStr.ToLower() == Level.Administrator.ToString().ToLower())
            {
                level = Level.Administrator;
            }

            if (levelStr.ToLower() == Level.Normal.ToString().ToLower())
            {
                level = Level.Normal;
            }

            return DeletePermission(permissionNames, level);
        }

        /// <summary>
        /// Revokes each listed permission from users of exactly the given level. The permission is
        /// removed from SysPermissions only if no holders remain. Example: if P is held by one
        /// Normal and one Administrator user, deleting with Normal leaves the administrator, so P
        /// stays.
        /// </summary>
        public InvokeResult DeletePermission(IList<string> permissionNames, Level level)
        {
            var result = new InvokeResult { IsSuccess = false };
            if (permissionNames == null || permissionNames.Count == 0)
            {
                result.Message = "invalid parameter";
                return result;
            }

            // Names that are not registered are skipped.
            var allPermissionsNames = PermissionManager.SysPermissions.Values.Select(m => m.Name).ToList();

            try
            {
                var users = PermissionManager.GetUserNameMap().Values;

                foreach (var permissionName in permissionNames)
                    if (allPermissionsNames.Contains(permissionName))
                    {
                        var permission = PermissionManager.SysPermissions.Values.Where(m =>
                            m.Name == permissionName).FirstOrDefault();
                        if (permission != null)
                        {
                            foreach (var user in users)
                                if (user.UserLevel == level)
                                    permission.UnGrant(user.Name);
                        }

                        // Holders left at other levels keep the permission registered, so deleting
                        // for one level does not remove it for others.
                        if (permission.Users.Count == 0)
                        {
                            PermissionManager.SysPermissions.Remove(permission);
                        }
                    }

                result.IsSuccess = true;
                result.Message = "delete permission is success";
            }
            catch
            {
                result.Message = "fail to delete permission";
            }

            if (result.IsSuccess) return Save();
            return result;
        }

        /// <summary>
        /// The typed result marks a missing token with TokenExpired = true, so the client can tell
        /// a lapsed session from a denied permission.
        /// </summary>
        public InvokeResult Verify(string tokenId, List<string> permissionsName)
        {
            var result = new PermissionResponseInvokeResult<TokenExpiredData>() { IsSuccess = false };
            var user = VerifyToken(tokenId);
            if (user == null)
            {
                result.Data = new TokenExpiredData() { TokenExpired = true };
                result.Message = "未找到令牌，可能是令牌已自动注销";
                return result;
            }

            // SysAdministrator passes every check without looking at permissions.
            if (user.UserLevel == Level.SysAdministrator)
            {
                result.IsSuccess = true;
                return result;
            }

            // A null or empty list means nothing is required, so any valid token passes.
            if (permissionsName == null || permissionsName.Count == 0)
            {
                result.IsSuccess = true;
                return result;
            }

            // Holding any one of the listed permissions is enough; the check does not require all
            // of them.
            var permissions = PermissionManager.GetAllPermissions();
            foreach (var permission in permissions)
            foreach (var said in permissionsName)
                if (said == permission.Name)
                    if (permission.Users.ContainsKey(user.Name))
                    {
                        result.IsSuccess = true;
                        return result;
                    }

            result.Message = "验证权限失败";
            return result;
        }


        /// <summary>
        /// Boolean form of Verify with the same order of checks: token, then SysAdministrator, then
        /// empty list, then any one matching permission.
        /// </summary>
        public bool PermissionVerification(string tokenId, List<string> permissionsName)
        {
            var user = VerifyToken(tokenId);
            if (user == null) return false;

            if (user.UserLevel == Level.SysAdministrator) return true;

            if (permissionsName == null || permissionsName.Count == 0) return true;

            var permissions = PermissionManager.GetAllPermissions();
            foreach (var permission in permissions)
            foreach (var said in permissionsName)
                if (said == permission.Name)
                    if (permission.Users.ContainsKey(user.Name))
                        return true;
            return false;
        }

        [Script(VisibleLevel.BrowseOperate, "验证用户权限", "tokenId:操作者的TokenId（string）", "permissionName:权限名（string）", "返回：是否成功（bool）")]
        [API]
        public bool VerifyUserPermission(string tokenId, string permissionName)
        {
            var permissionsName = new List<string> { permissionName };
            return PermissionVerification(tokenId, permissionsName);
        }


        /// <summary>
        /// The lookup goes through the manager's FindUser and returns whatever it returns for an
        /// unknown name.
        /// </summary>
        private User GetUser(string name)
        {
            return PermissionManager.FindUser(name);
        }

        /// <summary>
        /// Starts the search at the root group, so only groups reachable from it can be found.
        /// </summary>
        private UserGroup FindGroup(string fullGroupName)
        {
            return FindGroup(PermissionManager.RootUserGroup, fullGroupName);
        }

        /// <summary>
        /// Depth-first search on full names that returns the first match in pre-order; null when
        /// nothing in the subtree matches.
        /// </summary>
        private UserGroup FindGroup(UserGroup group, string fullGroupName)
        {
            if (group.FullName == fullGroupName) return group;
            if (group.UserGroups != null)
                foreach (var tempGroup in group.UserGroups)
                {
                    if (tempGroup.FullName == fullGroupName) return tempGroup;
                    var found = FindGroup(tempGroup, fullGroupName);
                    if (found != null) return found;
                }

            return null;
        }

        /// <summary>
        /// Revokes every permission the user holds before removing the user, so no permission keeps
        /// a stale entry under that name.
        /// </summary>
        private void DeleteUser(string name)
        {
            var permissions = PermissionManager?.GetAllPermissions();
            if (permissions != null && permissions.Count > 0)
                foreach (var t in permissions)
                    if (t.Users.ContainsKey(name))
                    {
                        t.UnGrant(name);
                    }

            var user = GetUser(name);
            // The user is removed through its parent group, and the UserDeleted event and log line
            // happen only when the group reports true.
            if (user.Parent is UserGroup ug && ug.DeleteUser(user.Name) == true)
            {
                var eventServer = ServerHostManager.GetServerHost().Project.EventManager.EventServer;
                var eventData = new EventArg { FullName = user.FullName };
                eventServer.Trigger(
                    new EventInfo { ModuleName = "Permission", EventName = "UserDeleted" },
                    eventData
                );
                Logger.Info("用户 " + name + " 已删除");
            }
        }

        /// <summary>
        /// Equal levels fail, so a user can never manage a peer or themselves through this check.
        /// The token is resolved again on every call.
        /// </summary>
        private bool VerifyUserLevel(string tokenId, User user)
        {
            var current = VerifyToken(tokenId);
            if (current == null || user == null) return false;
            return current.UserLevel > user.UserLevel;
        }

        /// <summary>
        /// A null, empty or whitespace token returns null without asking the token manager.
        /// </summary>
        private User VerifyToken(string tokenId)
        {
            if (string.IsNullOrWhiteSpace(tokenId)) return null;

            var token = PermissionManager.TokenManger.GetToken(tokenId, true);
            return token?.User;
        }
        
        private void AddUserToPermission(User user, List<string> permissionNames)
        {
            // Names that match no existing permission are ignored, but the log line still lists
            // every requested name.
            if (permissionNames == null || permissionNames.Count == 0) return;
            foreach (var permission in PermissionManager.GetAllPermissions())
                if (permissionNames.Contains(permission.Name))
                    permission.Grant(user);
            Logger.Info(
                $"{user.Name} 已添加," + string.Join(",", permissionNames) + " 权限");
        }

        /// <summary>
        /// Persists by walking Parent to the manager and its Parent to a PermissionServer, then
        /// calling SaveAs with the server's own file name. If that chain is not in place, nothing
        /// is written but the result still reports success.
        /// </summary>
        private InvokeResult Save()
        {
            var result = new InvokeResult { IsSuccess = false };
            try
            {
                if (((Parent as PermissionManager)?.Parent as PermissionServer) is PermissionServer ps)
                    ps.SaveAs(ps.FileName);
                result.IsSuccess = true;
                // Callers return this result in place of their own on success, so the caller sees
                // the save message instead of the operation's message.
                result.Message = "操作成功并保存!";
            }
            catch
            {
                result.Message = "保存失败!";
            }

            return result;
        }
    }
}
