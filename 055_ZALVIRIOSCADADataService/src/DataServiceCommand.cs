using System.Linq;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService.WebAPI;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The DataService module's command (project object "DataServiceCommand").
    /// </summary>
    public class DataServiceCommand : BaseObject, IBaseCommand
    {
        private readonly DataServer _server;

        public DataServiceCommand(DataServer server, string name)
        {
            _server = server;
            Name = name;
        }

        /// <summary>
        /// The WebAPI link's address, sent to the listener; null when the module has no WebAPI link.
        /// </summary>
        public WebapiConfig GetWebAPIIPPort()
        {
            var link = _server.DataLinks.DataLinks.OfType<WebApiLink>().FirstOrDefault();
            if (link == null)
            {
                return null;
            }
            return new WebapiConfig(link.Config.Ip, link.Config.Port);
        }
    }
}
