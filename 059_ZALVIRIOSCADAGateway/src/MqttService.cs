/*
 * Connects the gateway to an MQTT broker using the IOT registration info and subscribes to a topic
 * built from this machine's code. It applies the property writes it receives through SystemService
 * and publishes the result back. Start reads the registration and connects only when there is
 * registration info. IOTRegister restarts the runner and reconnects with new info, but only after
 * Start has run. A single client object is kept and reused across reconnects, and its receive
 * handler is detached and re-attached around each connect.
 */
using MQTTnet;
using MQTTnet.Protocol;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.Gateway.Model;
using static ZALVIRIO.SCADA.Helper.ScadaEnvironment;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.Gateway
{
    public class MqttService
    {
        public bool Started { get; private set; }

        protected IMqttClient mqttClient { get; set; }
        /// <summary>
        /// The machine code is read once per instance, and both the subscribe topic and the reply's
        /// Reporter use it.
        /// </summary>
        private readonly string SN = OSCommand.GetUniqueMachineCode();
        private static MqttService _instance;
        public static MqttService GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MqttService();
            }
            return _instance;
        }
        public void Start()
        {
            if (Started)
            {
                return;
            }
            // Started is set even when no registration info exists, so a later IOTRegister call
            // can still connect.
            Started = true;
            var info = ResourceHelper.GetIOTRegisterInfo();
            if (info != null)
            {
                Logger.Info("#Monitor info: " + info.UserName);
                StartMqttService(info);
            }
        }

        /// <summary>
        /// Being async void, this returns to its caller at the first await, and the caller never
        /// sees a failure because every exception is caught and logged here.
        /// </summary>
        private async void StartMqttService(IOTRegisterInfo info)
        {
            try
            {
                StopMqttService();
                var node = DtoApi.GetAccessNode(info);

                Logger.Info("#Monitor node: " + JsonHelper.JsonSerialize(node));
                if (node != null)
                {
                    // Only the first access node is used. If the list is empty, reading its
                    // address throws, and the outer catch logs it.
                    var accessNode = node.data.FirstOrDefault();
                    if (mqttClient == null)
                    {
                        var mqttFactory = new MqttClientFactory();
                        mqttClient = mqttFactory.CreateMqttClient();
                    }
                    try
                    {
                        // A failure here is logged and ignored, for example when the client was
                        // never connected.
                        await mqttClient.DisconnectAsync();
                    }
                    catch (Exception ex) { Logger.WarnException(ex); }
                    // Removing the handler first keeps it from being attached twice across
                    // reconnects; it is added back after the subscribe.
                    mqttClient.ApplicationMessageReceivedAsync -= MqttClient_MqttMsgPublishReceived;
                    var mqttClientOptions = new MqttClientOptionsBuilder()
                          .WithClientId(Guid.NewGuid().ToString()).WithTcpServer(accessNode.address?.Trim().Replace("mqtt://", ""), int.Parse(accessNode.port))
                          .WithCredentials(info.UserName, info.Pwd)
                          .WithCleanSession(true)
                          .Build();

                    await mqttClient.ConnectAsync(mqttClientOptions, System.Threading.CancellationToken.None);
                    // For example, with machine code "ABC" the topic is "MELLARIA/ABC/PropertyUpdate".
                    await mqttClient.SubscribeAsync($"MELLARIA/{SN}/PropertyUpdate", MqttQualityOfServiceLevel.AtMostOnce);
                    mqttClient.ApplicationMessageReceivedAsync += MqttClient_MqttMsgPublishReceived;
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        private Task MqttClient_MqttMsgPublishReceived(MqttApplicationMessageReceivedEventArgs e)
        {
            try
            {
                var strMsg = e.ApplicationMessage.ConvertPayloadToString();
                // An empty payload is dropped without trying to parse it.
                if (string.IsNullOrEmpty(strMsg))
                {
                    return Task.CompletedTask;
                }
                var msg = JsonHelper.JsonDeserialize<Message>(strMsg);

                // Only DataIssue messages with at least one data entry are handled, and only the
                // first entry's models are applied.
                if (msg.Type == MessageType.DataIssue && msg.Datas.Count > 0)
                {
                    msg.Datas[0].Models.ForEach(model =>
                    {
                        model.Properties.ForEach(property =>
                        {
                            // This call can block the receive callback for about ten seconds when
                            // the runner-control tag is written.
                            SystemService.GetInstance().SetProperty(property);
                            // IssueStatus is set to 1 for every property, even when SystemService
                            // ignored its id.
                            property.IssueStatus = 1;
                        });

                    });
                    // The reply is the received message itself, with its first entry marked
                    // Response and the Reporter set to this machine's code.
                    msg.Datas[0].Type = DataType.Response;
                    msg.Type = MessageType.DataIssue;
                    msg.Reporter = SN;
                    Send(msg);
                }
            }
            catch (Exception)
            {
            }
            // Exceptions from parsing or applying a message are swallowed, so the handler always
            // completes.
            return Task.CompletedTask;
        }


        public void Send(Message msg)
        {
            try
            {


                var message = new MqttApplicationMessageBuilder()
                    .WithTopic($"PropertyUpdate")
                    .WithPayload(msg.ToString())
                    .Build();


                // The publish is started without being awaited. When no client exists yet, nothing
                // is sent.
                mqttClient?.PublishAsync(message);


            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        private void StopMqttService()
        {
            try
            {
                if (mqttClient != null)
                {
                    // Waited for, so a connect that follows does not meet a disconnect still pending.
                    mqttClient.DisconnectAsync(new MqttClientDisconnectOptions()).Wait();
                }
            }
            catch (Exception)
            {
            }
        }


        public void IOTRegister(IOTRegisterInfo info)
        {
            if (!Started)
            {
                return;
            }
            // The runner is restarted before the reconnect begins.
            GatewayServiceManager.GetInstance().GatewayService.RestartRunner();
            StartMqttService(info);
        }

        public void Stop()
        {
            if (!Started)
            {
                return;
            }
            // Started is cleared before disconnecting, so a later Start connects again.
            Started = false;
            StopMqttService();
        }

    }
}
