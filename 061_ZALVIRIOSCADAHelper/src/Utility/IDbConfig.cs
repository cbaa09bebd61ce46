/*
 * Declares read-write string settings for database name, password, server name and user name.
 */
namespace ZALVIRIO.SCADA.Helper.Utility
{
    /// <summary>
    /// 数据盒接口
    /// </summary>
    public interface IDbConfig
    { 
        string DbName { get; set; }
        string Psw { get; set; }
        string ServerName { get; set; }
        string Username { get; set; }
    } 
}
