using System.Collections.Generic;
using ZALVIRIO.SCADA.IOTService.Model;

namespace ZALVIRIO.SCADA.IOTService
{
    /// <summary>
    /// Content of the module file (Modules/IOTService.scfg): the link to the IOT platform and the
    /// entities whose properties orders may write.
    /// </summary>
    public class IOTServiceManage
    {
        public IOTConfigModel ServerConfig { get; set; } = new IOTConfigModel();

        public List<PropertyUpdataModel> PropertyUpdataModel { get; set; } = new List<PropertyUpdataModel>();
    }
}
