/*
 * Builds and starts the engine from a container. Setup asks the container for a socket server,
 * wraps it together with the given service manager in a grub, starts that grub and returns it
 * running. CreateClientGrub only hands back a client grub from the container and does not start
 * it.
 */
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.SuperSocket;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    public class Boot : IBoot
    {
        private readonly Communication _comm;
        private readonly IBusinessHandle _businessHandle;
        private readonly IContainer _container;

        public Boot(IBusinessHandle businessHandle, IContainer container)
        {
            _container = container;
            _comm = container.Settings.Communication;
            _businessHandle = businessHandle;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public IGrub Setup(object serviceManager)
        {
            var superSocketServer = _container.CreateSocketServer();

            var grub = _container.CreateGrub(superSocketServer, serviceManager);

            grub.Start();

            return grub;
        }

        public IClientGrub CreateClientGrub()
        {
            return _container.CreateClientGrub();
        }
    }
}
