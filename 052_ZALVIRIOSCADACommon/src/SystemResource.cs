/*
 * Shared default system names, held in a public static list that any caller can modify.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Common
{
    public class SystemResource
    {
        /// <summary>
        /// 默认的系统名称
        /// </summary>
        public static List<string> SystemNames = new List<string>() { "IO", "Tag","Alarm"};
    }
}
