/*
 * Applies handshake values pushed by the peer and answers requests for handshake info. The
 * default-primary command parses the content with NameHelper.IsTrue and writes it into the shared
 * ProvidedServices settings. The remote-host-name command stores the raw content on the monitor.
 * Only the info command produces a response, the serialized package built by the container; the
 * other commands and unknown ones return null.
 */
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class HandShakeHandle : IRequestHandle
    {
        private readonly IContainer _container;

        public bool Primary
        {
            get { return true; }
        }

        public bool Grub
        {
            get { return true; }
        }

        public string Key
        {
            get { return HandlerKeys.HandshakeHandle_Key; }
        }

        public HandShakeHandle(IContainer container)
        {
            this._container = container;
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            var content = messageArgs.AppMessage.Content;
            var serviceManager = _container.ServiceManager;
            ResponseData response = null;
            switch (cmd)
            {
                case HandlerKeys.DefaultPrimaryCommand_Key:
                    _container.Settings.ProvidedServices.DefaultPrimary = NameHelper.IsTrue(content);
                    break;
                case HandlerKeys.RemoteHostNameCommand_Key:
                    // The content is stored as received, with no trimming or check for empty text.
                    _container.Monitor.RemoteHostName = content;
                    break;
                case HandlerKeys.HandshakeHandleInfo_Key:
                    response = new ResponseData(
                        EngineHelper.TransferSerial(_container.CreateHandShakePackage()));
                    break;
            }
            return response;
        }
    }
}
