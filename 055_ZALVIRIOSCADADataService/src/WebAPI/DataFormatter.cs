/*
 * Body formats for Web API requests and responses, where JSON is the only member.
 */
namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// ResponseBody格式/RequestBody格式都需要预先定义
    /// </summary>
    public enum DataFormatter
    {
        Json,
    }
}
