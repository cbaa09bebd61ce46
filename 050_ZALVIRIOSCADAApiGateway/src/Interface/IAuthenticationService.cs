using ZALVIRIO.SCADA.ApiGateway.Model;

namespace ZALVIRIO.SCADA.ApiGateway.Interface
{
    /// <summary>
    /// Device sessions are looked up by user id and device type, by client ip and device type, or
    /// by session key.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// 更新UserDevice
        /// </summary>
        /// <param name="userSession">userSession</param>
        /// <returns></returns>
        bool UpdateUserDevice(UserDevice userSession);

        /// <summary>
        /// 获取登录Session
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="deviceType">deviceType</param>
        /// <returns></returns>
        UserDevice GetUserDevice(int userId,int deviceType);
        /// <summary>
        /// 获取Session
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="deviceType">deviceType</param>
        /// <returns></returns>
        UserDevice GetUserDevice(string ip,int deviceType);

        /// <summary>
        /// 创建UserSession
        /// </summary>
        /// <param name="model"></param>
        bool AddUserDevice(UserDevice model);

        /// <summary>
        /// 根据登录Session获取UserSession
        /// </summary>
        /// <param name="sessionKey">sessionKey</param>
        /// <returns></returns>
        UserDevice GetUserDevice(string sessionKey);

        /// <summary>
        /// Looks up the user account itself rather than a device session.
        /// </summary>
        Users GetUser(int userId);
    }
}
