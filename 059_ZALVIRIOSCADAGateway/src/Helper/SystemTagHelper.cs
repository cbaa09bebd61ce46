using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Gateway.SystemTag;

namespace ZALVIRIO.SCADA.Gateway.Helper
{
    /// <summary>
    /// The gateway's system tags, which the IoT platform reads and sets (PropertyUpdate).
    /// </summary>
    public static class SystemTagHelper
    {
        /// <summary>
        /// The runner's state: 1 running, 2 starting, 3 stopping, 4 stopped (0 not known yet).
        /// Setting "1" starts the runner, "4" stops it (SystemService).
        /// </summary>
        public static readonly Guid RunnerStateTagId = new Guid("3a02fb4c-59ba-16ad-223c-9fc916a0f63b");

        public static Dictionary<Guid, ISystemTag> GetSystemTags()
        {
            return new Dictionary<Guid, ISystemTag>
            {
                { RunnerStateTagId, new IntSystemTag(RunnerStateTagId, "RunnerState", 0, "运行时状态：1 运行，2 启动中，3 停止中，4 已停止") },
            };
        }
    }
}
