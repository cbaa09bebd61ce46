namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Net.Sockets;

    /// <summary>
    /// 用户组件
    /// </summary>
    public class User
    {
        /// <summary>
        /// 用户登录名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码存储为密文
        /// </summary>
        public string Psw { get; set; }

        /// <summary>
        /// 激活时间
        /// </summary>
        public DateTime ActiveTime { get; set; }

        /// <summary>
        /// 用户登录成功后分配唯一token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 是否已经登录或是否是激活状态
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 维持活动状态
        /// </summary>
        public void ActiveUser()
        {
            // Only an active user is refreshed, so an expired user stays expired until Login.
            if (IsActive)
            {
                ActiveTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 是否过期
        /// </summary>
        /// <returns></returns>
        public bool IsExpired()
        {
            // Idle window of 30 minutes: a user last active 31 minutes ago is marked inactive as a
            // side effect of this check.
            if ((DateTime.Now - ActiveTime).TotalMinutes > 30)
            {
                IsActive = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public string Login()
        {
            // Each login issues a fresh GUID token and replaces the previous one.
            Token = Guid.NewGuid().ToString();
            ActiveTime = DateTime.Now;
            IsActive = true;
            return Token;
        }
    }
}
