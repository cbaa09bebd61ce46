namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiGateway.Config;

    /// <summary>
    /// Login of the node's administrator (PermissionConfig) and the tokens handed out; a token
    /// lapses after 30 idle minutes (User.IsExpired).
    /// </summary>
    public class AuthorizeService : BaseService<AuthorizeService>
    {
        private PermissionConfig _config;

        private readonly ConcurrentDictionary<string, User> _users = new ConcurrentDictionary<string, User>();

        protected override bool Init()
        {
            return true;
        }

        public override void InitConfig(BaseConfig config)
        {
            _config = config as PermissionConfig;
        }

        public override bool Start()
        {
            IsRunning = true;
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            _users.Clear();
            return true;
        }

        public override bool Restart()
        {
            Stop();
            return Start();
        }

        /// <summary>
        /// The password may come plain or as its MD5; both are compared as PermissionConfig stores
        /// them.
        /// </summary>
        public ApiResponse Login(string userName, string password)
        {
            var config = _config ?? new PermissionConfig();
            var psw = new PermissionConfig() { AdminPsw = password ?? string.Empty }.AdminPsw;
            if (userName != config.AdminUser || psw != config.AdminPsw)
            {
                return ApiHelper.ApiErrorInvoke("用户名或密码错误!");
            }
            var user = new User() { UserName = userName, Psw = psw };
            var token = user.Login();
            _users[token] = user;
            config.LastUser = userName;
            config.LastPsw = psw;
            return new ApiResponse() { IsSuccess = true, Data = token };
        }

        public ApiResponse Logout(string token)
        {
            var ok = !string.IsNullOrEmpty(token) && _users.TryRemove(token, out _);
            return new ApiResponse() { IsSuccess = ok, Data = ok };
        }

        /// <summary>
        /// A known token that has not expired; using it keeps it alive.
        /// </summary>
        public bool Verify(string token)
        {
            if (string.IsNullOrEmpty(token) || !_users.TryGetValue(token, out var user)) return false;
            if (user.IsExpired())
            {
                _users.TryRemove(token, out _);
                return false;
            }
            user.ActiveUser();
            return true;
        }
    }
}
