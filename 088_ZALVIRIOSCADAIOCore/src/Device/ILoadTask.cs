namespace ZALVIRIO.SCADA.IOCore.Device
{
    using System.Collections.Generic;
    using Command;

    /// <summary>
    /// Internal, like ILoadRecipe. The default time-out is 5000, matching recipe download.
    /// </summary>
    internal interface ILoadTask
    {
        /// <summary>
        /// 执行预定任务
        /// </summary>
        /// <param name="taskItem"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        InvokeResult LoadTask(Dictionary<string, object> taskItem, int timeOut = 5000);
    }
}
