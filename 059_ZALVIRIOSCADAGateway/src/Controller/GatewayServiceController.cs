/*
 * Exposes HTTP endpoints for an edge gateway that list local IPv4 addresses, discover edge service
 * nodes, and store, read or delete an IoT registration file. GetEdgeServiceNodes calls
 * GetAllNetworkCardIP to get the addresses it sweeps when "All" is selected. It then either
 * broadcasts or scans an IP range through EdgeNodesService. The three IoT endpoints share one JSON
 * file in the data directory: IOTRegister writes it and passes the request to the MqttService
 * singleton, GetIOTRegisterInfo reads it back, and IOTUnRegister deletes it. Every endpoint except
 * the IP listing catches exceptions, logs them and returns IsSuccess false with the exception
 * message.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace ZALVIRIO.SCADA.Gateway.Controller
{
    /// <summary>
    /// 边缘网关服务
    /// </summary>
    [Route("[controller]")]
    public class GatewayServiceController : ControllerBase
    {
        /// <summary>
        /// 获取本机所有网络接口的IPv4地址
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetAllNetworkCardIP")]
        [API("获取所有网卡", "网卡信息集合")]
        public List<string> GetAllNetworkCardIP()
        {
            List<string> networkCardIP_list = new List<string>();
            //返回本地计算机上的所有网络接口
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkCard in networkInterfaces)
            {
                // Only loopback interfaces and interfaces that are Down are skipped, so interfaces
                // in other states such as Unknown or Dormant still contribute addresses.
                if (networkCard.NetworkInterfaceType == NetworkInterfaceType.Loopback || networkCard.OperationalStatus == OperationalStatus.Down)
                    continue;

                //获取相应的IPProperties，为网络接口提供配置信息
                var ipProperties = networkCard.GetIPProperties();
                //在地址集合不为空的情况下，返回所有IP地址的集合
                foreach (UnicastIPAddressInformation addr in ipProperties.UnicastAddresses)
                {
                    //只显示IP4 地址
                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                    {

                        //将此 IPAddress 对象转换成 ID 地址字符串
                        string ip_addr = addr.Address.ToString();
                        // Only IPv4 addresses are added. One interface can add several entries,
                        // and the list is empty when no interface qualifies.
                        networkCardIP_list.Add(ip_addr);

                    }
                }
            }
            return networkCardIP_list;
        }


        /// <summary>
        /// 获取所有的EIS服务节点列表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost("GetEdgeServiceNodes")]
        [API("获取所有服务节点", "服务节点集合", "服务节点请求体（GetEdgeServiceNodesRequest）")]
        public GetEdgeServiceNodesResponse GetEdgeServiceNodes([FromBody] GetEdgeServiceNodesRequest request)
        {
            try
            {
                EdgeNodesService edgeNodeService = new EdgeNodesService();
                // Results from each broadcast or scan are appended to this one response.
                var response = new GetEdgeServiceNodesResponse() { IsSuccess = true };
                //所有网卡的ip集合
                List<string>? networkInterfaces = GetAllNetworkCardIP();
                // FinderType "1" selects broadcast discovery. Any other value, including null,
                // falls through to IP range scanning.
                if (request.FinderType == "1")//服务发现
                {
                    string eisNetIP = request.SelectedNet;
                    // The loop over interfaces runs only when at least one local IPv4 address was
                    // found. With none found, the else branch passes SelectedNet unchanged, so the
                    // literal "All" reaches SearchNetBroadcast.
                    if (eisNetIP == "All" && networkInterfaces?.Count > 0)
                    {
                        foreach (string ni in networkInterfaces)//循环广播每一个ip地址
                        {
                            response.Data.AddRange(edgeNodeService.SearchNetBroadcast(ni));
                        }
                    }
                    else
                    {
                        response.Data.AddRange(edgeNodeService.SearchNetBroadcast(eisNetIP));
                    }
                }
                else//IP段扫描
                {
                    if (request.SelectedNet == "All" && networkInterfaces?.Count > 0)
                    {
                        foreach (string ni in networkInterfaces)//循环广播每一个ip地址
                        {
                            //ip段须得根据当前子网确定
                            string[] relatedIPAddressAddress = ni.Split('.');
                            relatedIPAddressAddress[3] = "0";
                            var tempStartIP = string.Join(".", relatedIPAddressAddress);
                            relatedIPAddressAddress[3] = "255";
                            var tempEndIP = string.Join(".", relatedIPAddressAddress);

                            // The local interface address is passed as the network to scan from,
                            // together with the derived start and end and the requested port.
                            response.Data.AddRange(edgeNodeService.SearchNetScanning(ni, tempStartIP, tempEndIP, request.Port));
                        }
                    }
                    else
                    {
                        // For a specific selection, the caller's StartIP and EndIP are passed
                        // through without the octet derivation.
                        response.Data.AddRange(edgeNodeService.SearchNetScanning(request.SelectedNet, request.StartIP, request.EndIP, request.Port));
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                // An exception from any single search ends the whole request, and results gathered
                // before it are not returned.
                return new GetEdgeServiceNodesResponse() { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// IOT注册
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [HttpPost("IOTRegister")]
        [API("IOT注册", "注册结果", "注册请求体（IOTRegisterInfo）")]
        public BaseResponse IOTRegister([FromBody] IOTRegisterInfo request)
        {
            try
            {
                // The same file path is built separately in all three IoT endpoints, so a change
                // to the file name or location must be made in each.
                string configFilePath = System.IO.Path.Combine(ScadaEnvironment.OSCommand.GetMELLARIADataDir(), "IOTListenerConfig.syscfg");
                string fileContent = JsonConvert.SerializeObject(request, Formatting.Indented);
                // WriteAllText replaces any earlier registration file completely.
                System.IO.File.WriteAllText(configFilePath, fileContent, Encoding.UTF8);

                // The file is written before the MQTT registration. If this call throws, the new
                // file stays on disk while the caller receives IsSuccess false.
                MqttService.GetInstance().IOTRegister(request);

                return new BaseResponse() { IsSuccess = true };
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                return new BaseResponse() { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        ///  IOT的反注册
        /// </summary>
        /// <returns></returns>
        [HttpPost("IOTUnRegister")]
        [HttpGet("IOTUnRegister")]
        [API("IOT反注册", "反注册结果")]
        public BaseResponse IOTUnRegister()
        {
            try
            {
                //如果文件存在 则应删除
                string configFilePath = System.IO.Path.Combine(ScadaEnvironment.OSCommand.GetMELLARIADataDir(), "IOTListenerConfig.syscfg");
                // File.Delete does not throw when the file is absent, so repeated unregistering
                // still reports success. Only the file is removed here; MqttService is not called.
                System.IO.File.Delete(configFilePath);

                return new BaseResponse() { IsSuccess = true };
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                return new BaseResponse() { IsSuccess = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// 获取IOT注册信息
        /// </summary>
        /// <returns></returns>
        [HttpGet("GetIOTRegisterInfo")]
        [HttpPost("GetIOTRegisterInfo")]
        [API("获取IOT注册信息", "注册信息")]
        public BaseResponse GetIOTRegisterInfo()
        {
            try
            {
                string configFilePath = System.IO.Path.Combine(ScadaEnvironment.OSCommand.GetMELLARIADataDir(), "IOTListenerConfig.syscfg");
                // A missing file is reported as a normal failure response ("not registered")
                // rather than as an exception.
                if (System.IO.File.Exists(configFilePath))
                {
                    string jsonString = System.IO.File.ReadAllText(configFilePath, Encoding.UTF8);
                    // The content is deserialized as IOTRegisterInfo and returned untyped in Data.
                    // Malformed JSON throws and is handled by the catch below.
                    object? registerInfo = JsonConvert.DeserializeObject(jsonString, typeof(IOTRegisterInfo));
                    return new BaseResponse() { IsSuccess = true, Data = registerInfo };
                }
                else
                {
                    return new BaseResponse() { IsSuccess = false, Message = "IOT未进行注册" };
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                return new BaseResponse() { IsSuccess = false, Message = ex.Message };
            }
        }


    }
}
