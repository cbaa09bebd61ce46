/*
 * Request handler contract keyed by Key, flagged for primary and grub use, mapping RequestData to
 * ResponseData.
 */
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 客户端的 IRequestHandle 不用实现，可以不用垛加
    /// </summary>
    public interface IRequestHandle
    {
        bool Primary { get; }
        bool Grub { get; }
        string Key { get; }
        ResponseData HandleRequest(object sender, RequestData requestData);
    }
}
