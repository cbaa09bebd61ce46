namespace ZALVIRIO.SCADA.Gateway.Model
{
    /// <summary>
    /// Values are explicit, unlike MessageType, so adding members must not change existing numbers;
    /// new ones take 12 onward.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// 发布属性数据（应用于边缘端数据发布以及边缘端数据请求响应）
        /// </summary>
        ReportPropertyData = 0,
        /// <summary>
        /// 报警
        /// </summary>
        Alarm = 1,
        /// <summary>
        /// 日志
        /// </summary>
        Log = 2,
        /// <summary>
        /// 响应属性数据
        /// </summary>
        ResponsePropertyData = 3,
        /// <summary>
        /// 边缘端自身心跳
        /// </summary>
        SelfHeartbeat = 4,
        /// <summary>
        /// 边缘端子网关心跳（订阅端）
        /// </summary>
        SubHeartbeat = 5,
        /// <summary>
        /// 订阅
        /// </summary>
        Subscribe = 6,
        /// <summary>
        /// 取消订阅
        /// </summary>
        UnSubscribe = 7,
        /// <summary>
        /// 请求服务
        /// </summary>
        RequestService = 8,
        /// <summary>
        /// 响应
        /// </summary>
        Response = 9,
        /// <summary>
        /// 数据补发
        /// </summary>
        DataIssue = 10,
        /// <summary>
        /// 请求 边缘端订阅到的边缘网关的边缘节点可提供的服务列表
        /// </summary>
        Request = 11,
    }
}
