/*
 * Serves publish/subscribe requests under the handle key PUB_SUBSCRIBE_Handle, dispatching on the
 * request's command. Subscribe reads a PullSubSetting from the content and registers it with the
 * project's PubSubManager, replying with the returned value as text. Unsubscribe parses an integer
 * id. Fetching messages merges the project's subscribed messages with those of the system service
 * and records timings in the monitor.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.RDDC.Common;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZALVIRIO.SCADA.RDDC.Engine.Handle
{
    public class SubscribeHandle:Interface.IRequestHandle
    {
        private readonly Common.IContainer _container;

        public SubscribeHandle(ZALVIRIO.SCADA.RDDC.Common.IContainer container)
        {
            _container = container;
        }
        public string Key
        {
            get
            {
                return "PUB_SUBSCRIBE_Handle";
            }
        }

        /// <summary>
        /// Primary and Grub both return a constant true.
        /// </summary>
        public bool Primary
        {
            get
            {                
                return true;
            }
        }

        public bool Grub
        {
            get
            {                
                return true;
            }
        }

        /// <summary>
        /// A command that matches no case leaves the response null.
        /// </summary>
        public Model.ResponseData HandleRequest(object sender, Model.RequestData requestData)
        {
            var e = requestData.MessageArgs;

            var command = requestData.Command;
            var content = e.AppMessage.Content;

            var system = _container.BusinessHandle.SystemService;
            ResponseData response = null;
            switch (command)
            {
                case NameHelper.SUBSCRIBE_COMMAND:                    
                    // Content that does not deserialize to a PullSubSetting becomes null through
                    // the as cast and is passed on unchanged.
                    var setting = EngineHelper.TransferDeserialize(content, typeof(PullSubSetting)) as PullSubSetting;
                    response = new ResponseData(Convert.ToString(_container.Project.PubSubManager.Subscribe(setting)));
                    system.Subscribe();
                    break;
                case NameHelper.UNSUBSCRIBE_COMMAND:
                    // The content must be an integer id; this branch has no try block, so a parse
                    // failure propagates to the caller.
                    var subId = Convert.ToInt32(content);
                    _container.Project.PubSubManager.UnSubscribe(subId);
                    response = new ResponseData(null);
                    system.UnSubscribe();
                    break;
                case NameHelper.GETSUBSCRIBEDMESSAGE_COMMAND:
                    try
                    {
                        // The request time is stamped before any work, so it is recorded even if
                        // the fetch fails.
                        _container.Monitor.SubscribeResponse = DateTime.Now;
                        var id = Convert.ToInt32(e.AppMessage.Content);
                        Stopwatch sw = Stopwatch.StartNew();
                        SubscribedMessage result = _container.Project.PubSubManager.GetSubscribedMessage(id);
                        var messages = system.GetSubscribedMessage();
                        if (messages != null && messages.Count > 0)
                        {
                            result.Data.AddRange(messages);
                        }
                        sw.Stop();
                        // ObjectsTime covers the fetch and merge; the stopwatch is then restarted
                        // to time only serialization.
                        _container.Monitor.ServicesMonitor.ObjectsTime = sw.ElapsedMilliseconds;
                        sw.Restart();
                        response = new ResponseData(EngineHelper.TransferSerial(result));
                        sw.Stop();
                        _container.Monitor.ServicesMonitor.SerializeOrDeserializeObjectsTime = sw.ElapsedMilliseconds;
                    }
                    catch (Exception ex)
                    {
                        // Any failure here is recorded, and the response stays null.
                        _container.Monitor.Record(ex.ToString());
                    }

                    break;
            }
            return response;
        }
    }
}
