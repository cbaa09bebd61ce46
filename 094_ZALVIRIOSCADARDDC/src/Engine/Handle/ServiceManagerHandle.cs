/*
 * Lets a remote peer drive the container's ServiceManager. The commands start or stop the current
 * service, start as a given project state, switch to new services, switch internally, or stop the
 * session. Content carries a numeric ProjectState value, and for start-as it also carries a flag.
 * Most commands, and unknown ones, reply at once with an empty ResponseData. Start-as instead
 * replies later from a background task.
 */
using System;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class ServiceManagerHandle : IRequestHandle
    {
        private readonly IContainer _container;

        public ServiceManagerHandle(IContainer container)
        {
            this._container = container;
        }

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
            get { return HandlerKeys.ServiceManager_Handle; }
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            var content = messageArgs.AppMessage.Content;
            var serviceManager = _container.ServiceManager as ServiceManager;
            switch (cmd)
            {
                case HandlerKeys.StartServiceCommand_Key:
                    serviceManager.Service.Start();
                    break;
                case HandlerKeys.StopServiceCommand_Key:
                    serviceManager.Service.Stop();
                    break;
                case HandlerKeys.StartAsServiceCommand_Key:
                    // The content format is "state flag": the state is cast from an int and the
                    // flag is parsed by NameHelper.IsTrue. A missing second part throws
                    // IndexOutOfRangeException.
                    var vss = content.Split(' ');
                    var state = (ProjectState) Convert.ToInt32(vss[0]);
                    var startSession = NameHelper.IsTrue(vss[1]);
                    // LastFailed on the client grub is cleared before StartAs runs.
                    serviceManager.ClientGrub.LastFailed = false;
                    // StartAs runs on a pool thread, so the handler returns without waiting. Once
                    // StartAs completes, the request's own headers are sent back through the
                    // session with null content. If StartAs throws, that send never happens.
                    Task.Factory.StartNew(() =>
                    {
                        serviceManager.StartAs(state, startSession);

                            messageArgs.AppSession.SendWithHeaders(requestData.Headers, null);
                    });
                    // IsResponse is false here, unlike every other command. The reply to this
                    // request is the send made inside the task above.
                    return new ResponseData(null) {IsResponse = false};
                case HandlerKeys.SwitchNewServicesCommand_Key:
                    // Content is a bare integer, e.g. "1" becomes (ProjectState)1. Non-numeric
                    // content throws FormatException.
                    var state2 = (ProjectState) Convert.ToInt32(content);
                    serviceManager.SwitchNewServices(state2);
                    break;
                case HandlerKeys.InternalSwitchService_Command:
                    var state3 = (ProjectState) Convert.ToInt32(content);
                    serviceManager.InternalSwitchService(state3);
                    break;
                case HandlerKeys.SessionStop_Command:
                    serviceManager.StopSession(false);
                    break;
            }

            return new ResponseData(null);
        }
    }
}
