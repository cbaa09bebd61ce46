namespace ZALVIRIO.SCADA.IOCore.Tag
{
    using System;

    /// <summary>
    /// 标签更新器接口
    /// </summary>
    public interface ITagUpdater
    {
        /// <summary>
        /// 更新标签值
        /// </summary>
        /// <param name="values"></param>
        void UpdateIoTagValue(params IOTagValueInfo[] values);

        /// <summary>
        /// 更新标签质量戳
        /// </summary>
        /// <param name="timeStamp">时间戳</param>
        /// <param name="qualityStamp">质量戳</param>
        /// <param name="addresses">地址列表</param>
        void UpdateQAndS(DateTime timeStamp, ushort qualityStamp, params IOAddress[] addresses);

        /// <summary>
        /// 更新标签写值状态
        /// </summary>
        /// <param name="tagId"></param>
        /// <param name="writeValueStatus"></param>
        void UpdateTagWriteStatus(long tagId,WriteValueStatus writeValueStatus);

        /// <summary>
        /// 更新标签写值状态
        /// </summary>
        /// <param name="writeValueStatus"></param>
        /// <param name="addresses"></param>
        void UpdateTagWriteStatus(WriteValueStatus writeValueStatus,params IOAddress[] addresses);
    }

    /// <summary>
    /// 刷新模式
    /// </summary>
    public enum RefreshModel
    {
        /// <summary>
        /// 覆盖更新法
        /// </summary>
        Update,

        /// <summary>
        /// 追加方式
        /// </summary>
        Append,
    }
}
