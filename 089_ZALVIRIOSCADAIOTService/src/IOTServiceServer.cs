using MQTTnet;
using MQTTnet.Protocol;
using System;
using System.IO;
using System.Text;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.IOTService.Helper;
using ZALVIRIO.SCADA.IOTService.Services;

namespace ZALVIRIO.SCADA.IOTService
{
    /// <summary>
    /// IOT服务: MQTT link to the IOT platform (SIIOT); receives orders on SIIOT/ORDER/{GatewaySN}
    /// and acknowledges them on SIIOT/ORDER/ACK through OrderIssuedService.
    /// </summary>
    public class IOTServiceServer : Runner
    {
        /// <summary>TLS is used when both certificate files exist (see MqttNetHelper.CreateMqttClientWithTls).</summary>
        private const string CaCertFile = "certs/ca.crt";
        private const string ClientCertFile = "certs/client.pfx";

        public bool isConnected;
        public IMqttClient mqttClient;
        private OrderIssuedService _orderIssuedService;
        private bool _subscribed;

        public IOTServiceServer()
        {
            Name = nameof(IOTServiceServer);
        }

        public IOTServiceManage IOTServiceManage { get; set; } = new IOTServiceManage();

        public override string ClassType
        { get => typeof(IOTServiceServer).FullName + "," + typeof(IOTServiceServer).Assembly.ManifestModule.Name; set { } }

        public override bool Init()
        {
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            Repository = new JsonRepository(FileName);
            Repository.Load(typeof(IOTServiceManage));
            IOTServiceManage = Repository.Model as IOTServiceManage ?? new IOTServiceManage();
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            Repository = new JsonRepository(fileName.Replace("\\", "/")) { Model = IOTServiceManage };
            Repository.Save();
            return true;
        }

        public override bool Start()
        {
            if (IsRunning)
                return false;
            IsRunning = true;
            Status = ControllerStatus.Starting;
            var cfg = IOTServiceManage.ServerConfig;
            if (cfg == null || !cfg.Enable)
            {
                Logger.Info("IOT服务未启用");
                Status = ControllerStatus.Running;
                return true;
            }

            IIOTHelper.SetMqttAddress(cfg.MqttID, cfg.MqttServer + ":" + cfg.MqttPort);
            MqttNetHelper.Init(cfg.MqttServer, cfg.MqttPort, cfg.MqttID, !string.IsNullOrEmpty(cfg.MqttAccount), cfg.MqttAccount, cfg.MqttPassword);
            _orderIssuedService = new OrderIssuedService(this);
            _orderIssuedService.Start();
            _subscribed = false;
            new Thread(KeepLink) { IsBackground = true, Name = "IOTService.Link" }.Start();
            Status = ControllerStatus.Running;
            return true;
        }

        /// <summary>
        /// Connects, subscribes the order topic once connected and connects again after a loss
        /// (clean sessions, so the subscriptions are made again).
        /// </summary>
        private void KeepLink()
        {
            while (IsRunning)
            {
                try
                {
                    if (mqttClient == null)
                    {
                        mqttClient = File.Exists(CaCertFile) && File.Exists(ClientCertFile)
                            ? MqttNetHelper.CreateMqttClientWithTls()
                            : MqttNetHelper.CreateMqttClient();
                    }
                    else if (!mqttClient.IsConnected)
                    {
                        isConnected = false;
                        mqttClient.ConnectAsync(mqttClient.Options).GetAwaiter().GetResult();
                    }

                    if (mqttClient != null && mqttClient.IsConnected && !isConnected)
                    {
                        if (!_subscribed)
                        {
                            mqttClient.AddSubscribe(_orderIssuedService.Topic, OnOrderReceived, (MqttQualityOfServiceLevel)IOTServiceManage.ServerConfig.Qos);
                            _subscribed = true;
                        }
                        else
                        {
                            MqttNetHelper.ReAddSubscribe();
                        }
                        isConnected = true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn("IOT服务连接失败：" + e.Message);
                    if (mqttClient == null)
                    {
                        // A failed first TLS connect throws after MqttNetHelper kept its client, before the
                        // receive handler was added: drop that client so the next pass builds a whole one.
                        MqttNetHelper._client = null;
                    }
                }
                Thread.Sleep(isConnected ? 1000 : 3000);
            }
        }

        private void OnOrderReceived(string topic, string message, MqttQualityOfServiceLevel level)
        {
            _orderIssuedService?.AddMsg(Encoding.UTF8.GetBytes(message));
        }

        public override bool Stop()
        {
            if (!IsRunning)
                return false;
            IsRunning = false;
            Status = ControllerStatus.Stopping;
            _orderIssuedService?.Stop();
            if (mqttClient != null)
            {
                mqttClient.DelRecivedHandler(_orderIssuedService?.Topic ?? string.Empty, OnOrderReceived);
                try
                {
                    MqttNetHelper.Dispose();
                }
                catch (Exception e)
                {
                    Logger.Warn("IOT服务断开失败：" + e.Message);
                    MqttNetHelper._client = null;
                }
                mqttClient = null;
            }
            isConnected = false;
            Status = ControllerStatus.Stopped;
            return true;
        }

        public override bool Exit()
        {
            if (IsRunning)
                Stop();
            return true;
        }
    }
}
