/*
 * Handles requests from the peer while this host holds the Primary role. Start marks the service
 * running and subscribes to the grub's message event. Each message has its headers checked: a
 * PrimaryServiceTest header is echoed back, and a handler key is routed to the matching request
 * handle. The response is sent back on the same session. Stop unsubscribes and clears the running
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.RDDC.Engine
{
    class PrimaryService : IRDDCService
    {
        private readonly IGrub _grub;

        private bool _running;
        private readonly IContainer _container;
        private readonly Dictionary<string, IRequestHandle> _requestHandleDictionary;

        public event EventHandler<ServiceOperationArgs> ServiceOperation;

        private void FireServideOpetaion(string operation)
        {
            this.ServiceOperation?.Invoke(this, new ServiceOperationArgs(operation));
        }

        public bool IsConnected => _grub.IsConnected();
        public bool Running => _running;
        public ProjectState State => ProjectState.Primary;

        public PrimaryService(IGrub grub, IBusinessHandle businessHandle, IContainer container,
            IEnumerable<IRequestHandle> requestHandles)
        {
            _grub = grub;
            _container = container;
            // ToDictionary throws on a repeated key, so every request handle passed in needs a
            // distinct Key.
            _requestHandleDictionary = requestHandles.ToDictionary(item => item.Key);
        }

        public void Start()
        {
            _running = true;
            // Start and Stop must be paired. Two Start calls would subscribe twice and each
            // message would then be handled twice.
            _grub.MessageRecevied += SocketServer_MessageRecevied;
        }

        private void SocketServer_MessageRecevied(object sender, MessageArgs e)
        {
            // The argument is cast to MessageEventArgs. Any other MessageArgs type throws
            // InvalidCastException here.
            var headers = ((MessageEventArgs)e).SocketMessage.Headers;
            if (headers == null)
                return;

            // The echo does not end processing, so a test message still goes on to the handler
            // lookup below.
            if (EngineHelper.IsPrimaryServiceHeadersEqual(
                headers, "PrimaryServiceTest"))
                _grub?.SendWithHeaders(((MessageEventArgs)e).AppSession, headers, null);

            string handlerKey;
            string handlerRequestKey;
            EngineHelper.TryGetHanlerValue(headers, out handlerKey, out handlerRequestKey);

            if (handlerKey != null &&
                _requestHandleDictionary.TryGetValue(handlerKey, out var requestHandle))
            {
                var responseData = requestHandle.HandleRequest(this, new RequestData(e, handlerRequestKey, headers));
                // A null result is still answered, with a null body. A result with IsResponse
                // false is not answered at all.
                if (responseData == null || responseData.IsResponse)
                {
                    var responseDataBody = responseData?.Body;
                    _grub?.SendWithHeaders(((MessageEventArgs)e).AppSession, headers, responseDataBody);
                }
            }
        }

        public void Stop()
        {
            _grub.MessageRecevied -= SocketServer_MessageRecevied;
            _running = false;
        }
    }
}
