/*
 * Answers service-call requests by deserializing the message body as a list of strings, passing it
 * to the business handle's ResolveRead, and returning the result serialized with
 * EngineHelper.TransferSerial. The call command passes false and records timing on the shared
 * monitor; the read-image command passes true and records nothing. StandbyService sends these same
 * two command keys from its polling loop and from its initial image read. Any other command leaves
 * the response null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Interface;
using ZALVIRIO.SCADA.RDDC.Model;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class CallServiceHandle : IRequestHandle
    {
        private readonly IContainer _container;
        public CallServiceHandle(IContainer container)
        {
            _container = container;
        }

        public string Key
        {
            get { return HandlerKeys.CallServiceHandle_Key; }
        }

        public bool Primary
        {
            get { return true; }
        }

        public bool Grub
        {
            get { return false; }
        }

        public ResponseData HandleRequest(object sender, RequestData requestData)
        {
            var messageArgs = requestData.MessageArgs;
            var cmd = requestData.Command;
            var content = messageArgs.AppMessage.Content;
            ResponseData response = null;
            switch (cmd)
            {
                case HandlerKeys.CallServiceCommand_Key:
                    // Records the time of the latest service call answered, on the monitor the
                    // whole container shares.
                    _container.Monitor.ServiceResponse = DateTime.Now;
                    var packages = _container.BusinessHandle.ResolveRead(
                        messageArgs.AppMessage.GetObject<List<string>>(), false);
                    // The stopwatch covers only serializing the packages, not ResolveRead. Its
                    // milliseconds overwrite SerializeOrDeserializeServicesTime on every call.
                    var sw = Stopwatch.StartNew();
                    response = new ResponseData(EngineHelper.TransferSerial(packages));
                    sw.Stop();
                    _container.Monitor.ServicesMonitor.SerializeOrDeserializeServicesTime = sw.ElapsedMilliseconds;
                    break;
                case HandlerKeys.ReadImageCommand_Key:
                    response = new ResponseData(EngineHelper.TransferSerial(_container.BusinessHandle.ResolveRead(
                        messageArgs.AppMessage.GetObject<List<string>>(), true)));
                    break;
            }
            return response;
        }
    }
}
