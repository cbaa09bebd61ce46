/*
 * Exposes the IO server's runtime operations to scripts and API callers. It reads and writes IO
 * tags by full name or by asset code, starts and stops the server and its devices, and reports
 * device status. It also builds and persists per-service tag-group trees and forwards
 * device-specific calls. Most methods resolve a device through the DAQ manager, either by full
 * name via FindDevice or by scanning for a matching AssetsCode. They then read the device's
 * properties or invoke a method on it, often found by reflection on its runtime type. Lots must be
 * filled by Init before the by-lot methods can find anything. _extendedDomainMap caches
 * extended-domain tag lists and has no removal path here. The service tag trees live in the link
 * server's NetServiceIOGroups, and each mutating call persists them with SaveNetServiceGroups.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Common.SystemConfiguration;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Monitor;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;
using ZALVIRIO.SCADA.Tag.HMIModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// Every operation goes through the single IOLinkServer handed to the constructor. There is no
    /// other connection to the devices or the tag manager.
    /// </summary>
    public sealed class IOCommand : BaseObject, IBaseCommand
    {
        private readonly IOLinkServer _ioLinkServer;
        /// <summary>
        /// Keys are either an extended-domain name alone or "domain#deviceFullName"; values are the
        /// tag lists built on first request. An entry is stored only when its list is non-empty, so
        /// an empty result is recomputed on every call. The concurrent dictionary lets parallel
        /// callers race on TryAdd without an exception; the loser simply keeps its own freshly
        /// built list.
        /// </summary>
        private ConcurrentDictionary<string, List<ITag>> _extendedDomainMap = new ConcurrentDictionary<string, List<ITag>>();
        /// <summary>
        /// Maps AssetsCode to its device for the by-lot read and write methods. It is empty until
        /// Init runs. Because the setter is public, a caller can replace the whole map, and the
        /// by-lot methods will use whatever is assigned.
        /// </summary>
        public Dictionary<string, BaseDevice> Lots { get; set; } = new Dictionary<string, BaseDevice>();
        /// <summary>
        /// Parent and the private field both refer to the same server, so the object is linked
        /// under the server and can still reach its DAQ and tag managers.
        /// </summary>
        public IOCommand(IOLinkServer ioLinkServer, string name)
        {
            Parent = ioLinkServer;
            _ioLinkServer = ioLinkServer;
            Name = name;
        }

        /// <summary>
        /// Rebuilds Lots from scratch on each call, so devices removed since the last call
        /// disappear. Devices with a null, empty or whitespace AssetsCode are skipped. When two
        /// devices share a code, the first one enumerated wins and each later one only produces a
        /// warning. Example: devices A (code "X"), B (code "X") and C (code "") give Lots = { X: A
        /// } plus one warning for B.
        /// </summary>
        internal void Init()
        {
            Lots.Clear();
            foreach (var item in _ioLinkServer.DAQManager.Devices)
            {
                if (!string.IsNullOrWhiteSpace(item.AssetsCode))
                {
                    if (Lots.ContainsKey(item.AssetsCode))
                    {
                        Logger.Warn($"#IO 资产编码 {item.AssetsCode} 已存在");
                    }
                    else
                    {
                        Lots.Add(item.AssetsCode, item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a fresh list of asset codes, which later changes to Lots do not affect. It is
        /// empty before Init has run.
        /// </summary>
        [APIAttribute]
        public List<string> GetLots()
        {
            return Lots.Keys.ToList();
        }

        /// <summary>
        /// Input maps an asset code to the tag names to read on that device. A name resolves
        /// through the device's indexer and counts only if the result is an ITag. An unknown asset
        /// code sends its whole name list to the failures. Any failure at all throws after the
        /// loop, and the values already read are discarded. Example: {"X": ["a","b"]}, where "b" is
        /// not a tag on device X, throws with {"X":["b"]} serialized into the message.
        /// </summary>
        [API]
        public Dictionary<string, Dictionary<string, object>> ReadIOTagsByLot(Dictionary<string, List<string>> data)
        {
            var fail = new Dictionary<string, List<string>>();
            var success = new Dictionary<string, Dictionary<string, object>>();
            foreach (var item in data)
            {
                if (!Lots.ContainsKey(item.Key))
                {
                    fail.Add(item.Key, item.Value);
                    continue;
                }
                var device = Lots[item.Key];
                foreach (var child in item.Value)
                {
                    // The type pattern both tests and binds the indexer result. A null or a
                    // non-tag object is recorded as a failure under the device's asset code.
                    if (!(device[child] is ITag tag))
                    {
                        if (!fail.ContainsKey(item.Key))
                        {
                            fail.Add(item.Key, new List<string> { child });
                        }
                        else
                        {
                            fail[item.Key].Add(child);
                        }
                        continue;
                    }
                    if (!success.ContainsKey(item.Key))
                    {
                        success.Add(item.Key, new Dictionary<string, object>());
                    }
                    // Uses Add rather than the indexer, so a tag name repeated in the same request
                    // list throws ArgumentException instead of being read twice.
                    success[item.Key].Add(child, tag.Value);
                }
            }
            // Failures are collected for the whole request first, so the exception message lists
            // every missing code and tag, not only the first one found.
            if (fail.Count > 0)
            {
                throw new Exception("#数据读取失败： " + JsonHelper.JsonSerialize(fail));
            }
            return success;
        }

        /// <summary>
        /// Input maps an asset code to tag-name/value pairs for that device. Valid writes are
        /// applied inside the loop, so when the exception is thrown for other entries, the accepted
        /// values have already been assigned. Tags that do not resolve, and tags that
        /// IsReadOnlyIOTag reports as read-only, are collected with their values and serialized
        /// into the exception message. Returns true only when nothing failed.
        /// </summary>
        [API]
        public bool WriteIOTagsByLot(Dictionary<string, Dictionary<string, object>> data)
        {
            var fail = new Dictionary<string, Dictionary<string, object>>();
            foreach (var item in data)
            {
                if (!Lots.ContainsKey(item.Key))
                {
                    fail.Add(item.Key, item.Value);
                    continue;
                }

                var device = Lots[item.Key];
                foreach (var child in item.Value)
                {
                    if (!(device[child.Key] is ITag tag) || IsReadOnlyIOTag(tag))
                    {
                        if (!fail.ContainsKey(item.Key))
                        {
                            fail.Add(item.Key, new Dictionary<string, object>());
                        }
                        fail[item.Key].Add(child.Key, child.Value);
                        continue;
                    }
                    // Writes by assigning Value on the tag returned by the device indexer, the
                    // same setter used by the two-argument WriteIOTag.
                    tag.Value = child.Value;
                }
            }
            if (fail.Count > 0)
            {
                throw new Exception("#数据写入失败： " + JsonHelper.JsonSerialize(fail));
            }

            return true;
        }

        /// <summary>
        /// The tag found through the device is matched again, by FullName, in the IOTagManager map,
        /// because that entry carries the IsReadOnly flag. A tag with a null FullName, or one
        /// missing from the map, counts as writable.
        /// </summary>
        private bool IsReadOnlyIOTag(ITag tag)
        {
            return tag.FullName != null
                && _ioLinkServer.IOTagManager.TagFullNameMap.TryGetValue(tag.FullName, out var ioTag)
                && ioTag.IsReadOnly;
        }

        /// <summary>
        /// Each tuple holds the full name, value, quality stamp and timestamp, in that order, and
        /// goes to the four-argument WriteIOTag. A false result and an exception are logged the
        /// same way, and the loop continues with the next item. The return value is true in every
        /// case, so only the log shows which writes failed.
        /// </summary>
        public bool WriteIOTags(Tuple<string, object, ushort, DateTime>[] values)
        {
            foreach (var v in values)
            {
                try
                {
                    if (!WriteIOTag(v.Item1, v.Item2, v.Item3, v.Item4))
                    {
                        Logger.Warn($"Write {v.Item1} fail");
                    }
                }
                catch
                {
                    Logger.Warn($"Write {v.Item1} fail");
                }
            }


            return true;
        }

        /// <summary>
        /// 批量写入IOTag变量值
        /// </summary>
        /// <param name="values">键值对：（Key：全路径（string），Value：变量值（Object））</param>
        /// <returns>是否成功（bool）</returns>
        [Script(VisibleLevel.User, "批量写入IOTag变量值", "values:键值对集合", "键值对：（Key：全路径（string），Value：变量值（Object））", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool WriteIOTags(IDictionary<string, object> values)
        {

            // Same per-item isolation as the tuple overload, but this path goes through the
            // two-argument WriteIOTag. That method refuses read-only tags, which are then logged
            // as failed writes.
            foreach (var v in values)
            {
                try
                {
                    if (!WriteIOTag(v.Key, v.Value))
                    {
                        Logger.Warn($"Write {v.Key} fail");
                    }
                }
                catch
                {
                    Logger.Warn($"Write {v.Key} fail");
                }
            }
            return true;
        }

        /// <summary>
        /// Looks the tag up by full name, sends the value to the device through IOTagManager using
        /// the tag's Identity, and then stamps the tag with the caller's quality and time. This
        /// overload does not consult IsReadOnly. Returns false only when the name is not in the
        /// map.
        /// </summary>
        public bool WriteIOTag(string fullName, object value, ushort qualityStamp, DateTime timeStamp)
        {
            if (_ioLinkServer.IOTagManager.TagFullNameMap.ContainsKey(fullName))
            {
                var tag = _ioLinkServer.IOTagManager.TagFullNameMap[fullName];
                _ioLinkServer.IOTagManager.WriteTagValueToDevice(tag.Identity, value);
                tag.UpdateQAndS(timeStamp, qualityStamp);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 写入IOTag变量值
        /// </summary>
        /// <param name="fullName">变量的全路径名（string）</param>
        /// <param name="value">变量值（object）</param>
        /// <returns>是否成功（bool）</returns>
        [Script(VisibleLevel.User, "写入IOTag变量值", "fullName:变量的全路径名（string）", "value:变量值（object）", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool WriteIOTag(string fullName, object value)
        {
            // A single TryGetValue replaces the ContainsKey-then-index lookup used elsewhere. Both
            // an unknown name and a read-only tag return false, so a caller cannot tell the two
            // cases apart from the result.
            if (_ioLinkServer.IOTagManager.TagFullNameMap.TryGetValue(fullName, out var tag))
            {
                if (tag.IsReadOnly)
                {
                    return false;
                }
                // Assigns through the tag's Value setter rather than through
                // WriteTagValueToDevice. Quality and timestamp are left to whatever that setter
                // does.
                tag.Value = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 读IOTag变量值
        /// </summary>
        /// <param name="fullName">变量的全路径名（string）</param>
        /// <returns>变量值（object）</returns>
        [Script(VisibleLevel.User, "读IOTag变量值", "fullName:变量的全路径名（string）", "返回：变量值（object）")]
        [APIAttribute]
        public object ReadIOTag(string fullName)
        {
            // An unknown name returns null, which looks the same as a known tag whose current
            // value is null.
            if (!_ioLinkServer.IOTagManager.TagFullNameMap.ContainsKey(fullName))
            {
                return null;
            }

            return _ioLinkServer.IOTagManager.TagFullNameMap[fullName].Value;
        }

        /// <summary>
        /// 批量读IOTag变量值
        /// </summary>
        /// <param name="fullNames">变量的全路径名（List<string> fullNames）</param>
        /// <returns>变量值集合（List<object>）</returns>
        [Script(VisibleLevel.User, "批量读IOTag变量值", "fullNames:变量的全路径名（List<string> fullNames）", "返回：变量值集合（List<object>）")]
        [APIAttribute]
        public IList<object> ReadIOTags(IList<string> fullNames)
        {
            // Keeps the input order and length: each unknown name yields null at its own position.
            // Example: ["a","missing","b"] gives [value of a, null, value of b].
            return fullNames.Select(t => ReadIOTag(t)).ToList();
        }

        /// <summary>
        /// 开启IO的日志监控
        /// </summary>
        [Script(VisibleLevel.User, "开启IO的日志监控")]
        public void StartIOLog()
        {
            // Quietly does nothing when the server or its DAQ manager is absent. An existing
            // ChannelMonitor is kept; a TraceChannelMonitor is created only for controllers that
            // have none. IsChannelMonitor is then switched on for every controller.
            if (_ioLinkServer?.DAQManager == null)
            {
                return;
            }
            foreach (var ioController in _ioLinkServer.DAQManager.IOControllers)
            {
                if (ioController.ChannelMonitor == null)
                {
                    ioController.ChannelMonitor = new TraceChannelMonitor();
                }
                ioController.IsChannelMonitor = true;
            }
        }

        /// <summary>
        /// 停止IO的日志监控
        /// </summary>
        [Script(VisibleLevel.User, "停止IO的日志监控")]
        public void StopIOLog()
        {
            // Drops each controller's monitor object as well as clearing the flag. A later
            // StartIOLog therefore attaches a fresh TraceChannelMonitor rather than reusing the
            // old one.
            if (_ioLinkServer?.DAQManager == null)
            {
                return;
            }

            foreach (var ioController in _ioLinkServer.DAQManager.IOControllers)
            {
                if (ioController.ChannelMonitor != null)
                {
                    ioController.ChannelMonitor = null;
                }
                ioController.IsChannelMonitor = false;
            }
        }

        /// <summary>
        /// 启动IO服务
        /// </summary>
        /// <returns>无（void）</returns>
        [Script(VisibleLevel.User, "启动IO服务", "返回：无（void）")]
        [APIAttribute]
        public void StartIOServer()
        {
            // Start runs first and the info log follows, so an exception from Start propagates and
            // nothing is logged.
            _ioLinkServer.Start();
            Logger.Info($"启动IO服务");
        }

        /// <summary>
        /// 停止IO服务
        /// </summary>
        /// <returns>无（void）</returns>
        [Script(VisibleLevel.User, "停止IO服务", "返回：无（void）")]
        [APIAttribute]
        public void StopIOServer()
        {
            // Same order as StartIOServer: stop first, then log.
            _ioLinkServer.Stop();
            Logger.Info($"停止IO服务");
        }

        /// <summary>
        /// 启动设备
        /// </summary>
        /// <returns>无（void）</returns>
        [Script(VisibleLevel.User, "启动设备", "deviceFullName:设备的全路径名（string）", "返回：无（void）")]
        [APIAttribute]
        public void StartDevice(string deviceFullName)
        {
            // An unknown full name is ignored without any log. The info entry is written only
            // after the DAQ manager has been asked to start the found device.
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device != null)
            {
                _ioLinkServer.DAQManager.StartDevice(device);
                Logger.Info("启动设备" + deviceFullName);
            }
        }

        /// <summary>
        /// 停止设备
        /// </summary>
        /// <returns>无（void）</returns>
        [Script(VisibleLevel.User, "停止设备", "deviceFullName:设备的全路径名（string）", "返回：无（void）")]
        [APIAttribute]
        public void StopDevice(string deviceFullName)
        {
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device != null)
            {
                _ioLinkServer.DAQManager.StopDevice(device);
            }

            Logger.Info("停止设备" + deviceFullName);
        }

        /// <summary>
        /// Trims any text from the first "(" on, but only when that bracket is not the first
        /// character. This matches the "Name(SharedKey)" form built by GetDeviceChannelName, so
        /// that display string can be passed straight back. Example: "COM1(9600)" becomes "COM1",
        /// while "(x)" is left unchanged because its index is 0. A null channel name returns
        /// without calling the DAQ manager.
        /// </summary>
        public void SwitchChannel(string deviceFullName, string newChannelName)
        {
            if (newChannelName == null)
            {
                return;
            }
            var index = newChannelName.IndexOf("(");
            if (index > 0)
            {
                newChannelName = newChannelName.Substring(0, index);
            }
            _ioLinkServer.DAQManager.SwitchChannel(deviceFullName, newChannelName);
        }

        /// <summary>
        /// 获取设备通讯状态
        /// </summary>
        /// <param name="deviceFullName">设备的全路径名（string）</param>
        /// <returns>设备状态（int）， None = 0，Starting = 1，Scanning = 2，Stopping = 3，Resetting = 4，Error = 5，Disabled = 6，Standby = 7</returns>
        [Script(VisibleLevel.User, "获取设备通讯状态", "deviceFullName:设备的全路径名（string）", "返回：设备状态（int）， None = 0，Starting = 1，Scanning = 2，Stopping = 3，Resetting = 4，Error = 5，Disabled = 6，Standby = 7")]
        [APIAttribute]
        public int GetDeviceStatus(string deviceFullName)
        {
            // The status enum is cast to byte and then widened to int, giving the 0 to 7 range
            // listed above. -1 marks an unknown device and lies outside that range.
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device != null)
            {
                return (byte)device.DeviceStatus;
            }

            return -1;
        }

        /// <summary>
        /// Returns the live DAQ manager, so callers can reach any device or controller without
        /// going through this command.
        /// </summary>
        public DAQManager GetDAQManager()
        {
            return _ioLinkServer.DAQManager;
        }

        /// <summary>
        /// 获取指定类型设备数，参数为空返回所有类型设备数量
        /// </summary>
        /// <param name="deviceType">设备类型（string）</param>
        /// <returns>设备数量（int）</returns>
        [Script(VisibleLevel.User, "获取指定类型设备数，参数为空返回所有类型设备数量", "deviceType:设备类型（string）", "返回：设备数量（int）")]
        [APIAttribute]
        public int GetDeviceCount(string deviceType = "")
        {
            // Null-safe at every step and returns 0 when no device list exists. A non-empty
            // deviceType is matched exactly and case-sensitively; an empty or null one returns the
            // total. Example: devices of types PLC, PLC and CNC give 2 for "PLC", 0 for "plc" and
            // 3 for "".
            if (_ioLinkServer?.DAQManager?.Devices != null)
            {
                if (!string.IsNullOrEmpty(deviceType))
                {
                    var count = 0;
                    foreach (var device in _ioLinkServer?.DAQManager?.Devices)
                    {
                        if (device.DeviceType == deviceType)
                        {
                            count++;
                        }
                    }
                    return count;
                }
                else
                {
                    return _ioLinkServer.DAQManager.Devices.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns [total, running, not running]. A device counts as running only when its channel
        /// is Communicate and its device status is Scanning at once. Example: three devices, one
        /// Communicate+Scanning, one Communicate+Error and one Scanning on a non-communicating
        /// channel, give [3, 1, 2].
        /// </summary>
        public List<int> GetDeviceStatistics()
        {
            var all = _ioLinkServer.DAQManager.Devices.Count;
            var runNum = 0;
            var noRunNum = 0;
            foreach (var device in _ioLinkServer?.DAQManager?.Devices)
            {
                if (device.ChannelStatus == ChannelStatus.Communicate && device.DeviceStatus == DeviceStatus.Scanning)
                {

                    runNum++;
                }
                else
                {

                    noRunNum++;
                }
            }
            return new List<int> { all, runNum, noRunNum };
        }

        /// <summary>
        /// 获取IOTag点数
        /// </summary>
        [Script(VisibleLevel.User, "获取IOTag点数")]
        [APIAttribute]
        public int GetIOTagCount()
        {
            // The number of entries in the full-name map, that is, every IO tag the tag manager
            // has indexed.
            return _ioLinkServer.IOTagManager.TagFullNameMap.Count;
        }

        /// <summary>
        /// Finds where the controller's current Session sits in RuntimeChannels and reads Channels
        /// at that same index, so the two lists are treated as parallel. Non-virtual channels get
        /// their SharedKey appended in brackets, as in "COM1(9600)". Returns null for an unknown
        /// device, a session not found, an index past the end of Channels, or an exception, which
        /// is logged as a warning.
        /// </summary>
        public string GetDeviceChannelName(string deviceFullName)
        {
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device != null)
            {
                try
                {
                    var index = device.RuntimeChannels.IndexOf(device.IOController?.Session);

                    if (index >= 0 && device.Channels.Count > index)
                    {
                        string channelName = string.Empty;
                        var channel = device.Channels[index];
                        channelName += channel.Name;
                        if (!(channel is VirtualChannel))
                        {
                            channelName = channelName + "(" + channel.SharedKey() + ")";
                        }
                        return channelName;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the device's own CurrentChannelName. Unlike GetDeviceChannelName, it adds no
        /// SharedKey suffix and returns null for an unknown device.
        /// </summary>
        public string GetDeviceCurrentChannelName(string deviceFullName)
        {
            return _ioLinkServer.DAQManager.FindDevice(deviceFullName)?.CurrentChannelName;
        }

        /// <summary>
        /// An empty or null name short-circuits to null before FindDevice is called. Many of the
        /// methods below use this lookup.
        /// </summary>
        public BaseDevice GetDevcieById(string deviceFullName)
        {
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return null;
            }

            return _ioLinkServer.DAQManager.FindDevice(deviceFullName);
        }

        /// <summary>
        /// A linear scan of all devices that returns the first one whose AssetsCode matches
        /// exactly. This is the lookup used by the by-asset-code methods further down.
        /// </summary>
        public BaseDevice GetDevcieByAssectCode(string assectcode)
        {
            if (string.IsNullOrEmpty(assectcode))
            {
                return null;
            }

            return _ioLinkServer.DAQManager.Devices.Values.FirstOrDefault(t => t.AssetsCode == assectcode);
        }

        /// <summary>
        /// Gives the same first-match result as GetDevcieByAssectCode, written as Where followed by
        /// FirstOrDefault.
        /// </summary>
        public BaseDevice GetDevcieByAssetCode(string assetsCode)
        {
            if (string.IsNullOrEmpty(assetsCode))
            {
                return null;
            }
            return _ioLinkServer.DAQManager.Devices.Values.Where(t => t.AssetsCode == assetsCode).FirstOrDefault();
        }

        /// <summary>
        /// Returns null for an empty name. Otherwise it returns an InvokeMessage that starts with
        /// IsSuccess false, which is set true once StartDevice has been called on the found device.
        /// An unknown device leaves it false and sets ErrorMsg.
        /// </summary>
        public InvokeMessage RestartDevice(string deviceFullName)
        {
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var result = new InvokeMessage()
            {
                IsSuccess = false
            };
            if (device != null)
            {
                _ioLinkServer.DAQManager.StartDevice(device);
                result.IsSuccess = true;
            }
            else
            {
                result.ErrorMsg = "can not find device";
            }

            return result;
        }

        /// <summary>
        /// 获取扩展域的所有变量（返回：List<ITag>）
        /// </summary>
        /// <param name="extendedDomain">扩展域的名称</param>
        /// <returns>变量集合（List<ITag>）</returns>
        [Script(VisibleLevel.User, "获取扩展域的所有变量（返回：List<ITag>）", "extendedDomain:扩展域的名称", "返回：变量集合（List<ITag>）")]
        [APIAttribute]
        public List<ITag> GetIOExtendedDomainList(string extendedDomain)
        {
            // A cache hit returns the stored list object itself, so a caller that changes it
            // changes the cache too. On a miss, only enabled devices are scanned. Each tag's
            // ExtendedDomain is split on commas and compared exactly, with no trimming. Example:
            // "A,B" matches "B", but "A, B" splits to " B" and does not. Because the list is
            // cached from the first lookup, tags or devices that change later are not reflected
            // for that domain.
            if (_extendedDomainMap.ContainsKey(extendedDomain))
            {
                return _extendedDomainMap[extendedDomain];
            }

            var list = new List<ITag>();
            foreach (var device in _ioLinkServer.DAQManager.Devices)
            {
                if (!device.Enable)
                {
                    continue;
                }

                foreach (var iotag in device.IoTags)
                {
                    if (!string.IsNullOrEmpty(iotag.ExtendedDomain) && iotag.ExtendedDomain.Split(',').Contains(extendedDomain))
                    {
                        list.Add(iotag);
                    }
                }
            }

            // The ContainsKey check and TryAdd are separate steps. If another thread stores the
            // domain in between, TryAdd does nothing and this call returns its own list.
            if (list.Count > 0 && !_extendedDomainMap.ContainsKey(extendedDomain))
            {
                _extendedDomainMap.TryAdd(extendedDomain, list);
            }

            return list;
        }

        /// <summary>
        /// Restricts the domain's tags to those whose parent's FullName equals deviceName, and
        /// caches that subset under "domain#device". The dictionary is built afresh on each call,
        /// so the values are current even when the membership comes from the cache. ToDictionary
        /// throws if two selected tags share a FullName.
        /// </summary>
        public Dictionary<string, object> GetIOExtendedDomainListFromDeviceToDic(string extendedDomain, string deviceName)
        {
            var key = extendedDomain + "#" + deviceName;
            if (_extendedDomainMap.ContainsKey(key))
            {
                return _extendedDomainMap[key].ToDictionary(item => item.FullName, item => item.Value);
            }
            var list = new List<ITag>();
            var eList = GetIOExtendedDomainList(extendedDomain);
            foreach (var item in eList)
            {
                if (item.Parent != null && item.Parent.FullName == deviceName)
                {
                    list.Add(item);
                }
            }

            if (list.Count > 0 && !_extendedDomainMap.ContainsKey(key))
            {
                _extendedDomainMap.TryAdd(key, list);
            }

            return list.ToDictionary(item => item.FullName, item => item.Value);
        }

        /// <summary>
        /// Shares the "domain#device" cache key with the dictionary variant, so whichever of the
        /// two runs first fills the entry for both. It returns the cached list object itself.
        /// </summary>
        public List<ITag> GetIOExtendedDomainListFromDevice(string extendedDomain, string deviceName)
        {
            var key = extendedDomain + "#" + deviceName;
            if (_extendedDomainMap.ContainsKey(key))
            {
                return _extendedDomainMap[key];
            }
            var list = new List<ITag>();
            var eList = GetIOExtendedDomainList(extendedDomain);
            foreach (var item in eList)
            {
                if (item.Parent != null && item.Parent.FullName == deviceName)
                {
                    list.Add(item);
                }
            }

            if (list.Count > 0 && !_extendedDomainMap.ContainsKey(key))
            {
                _extendedDomainMap.TryAdd(key, list);
            }

            return list;
        }

        /// <summary>
        /// Builds a tree rooted at a TagGroup named serviceName, with a single child "IO". Group
        /// paths come from the DAQ manager, all of them when groups is null or empty, otherwise
        /// only those whose Name is listed. Devices whose FullName is listed then add their
        /// converted tags. The tree is serialized to JSON for the caller, which can send it back
        /// through AddServiceModuleGroup.
        /// </summary>
        public string GetNetServiceModuleStr(string serviceName, List<string> groups)
        {
            var serviceTagGroup = new TagGroup(serviceName);
            var group = new TagGroup("IO");

            List<DeviceGroupName> results = new List<DeviceGroupName>();
            if (groups == null || groups.Count == 0)
            {
                // With no filter, results refers to the DAQ manager's own list rather than a copy.
                // GenerateTagGroup only reads it.
                results = _ioLinkServer.DAQManager.DeviceGroupNames;
            }
            else
            {
                foreach (var item in _ioLinkServer.DAQManager.DeviceGroupNames)
                {
                    if (groups.Contains(item.Name))
                    {
                        results.Add(item);
                    }
                }
            }
            // GenerateTagGroup drops the first segment of each path, so group "IO.Line1.M1"
            // becomes Line1 and then M1 nested under the "IO" child.
            GenerateTagGroup(group, results);
            UpdateNetGroupFromAppointGroups(group, _ioLinkServer.DAQManager.Devices, groups);
            serviceTagGroup.TagGroups.Add(group);
            return JsonHelper.JsonSerialize(serviceTagGroup);
        }

        /// <summary>
        /// A device is included only when its own FullName appears in groups. Its path segments
        /// after the first are walked or created under the given group, and its tags are converted
        /// and appended there. Each device sits in its own try, so an exception on one is logged
        /// and the rest are still processed.
        /// </summary>
        private void UpdateNetGroupFromAppointGroups(TagGroup tagGroup, ListObjectCollection<DAQManager, BaseDevice> devices, List<string> groups)
        {
            foreach (var device in devices)
            {
                try
                {
                    if (groups.Contains(device.FullName))
                    {
                        var group = tagGroup;
                        var split = device.FullName.Split('.');
                        // Starts at 1 to skip the root segment. Example: "IO.Line1.Dev1" walks to
                        // Line1, then Dev1, and the device's tags land in the group named after
                        // the device itself.
                        for (int i = 1; i < split.Length; i++)
                        {
                            group = AddGroup(group, split[i]);
                        }
                        //将BaseDeivce的tag数据赋给新的tag集合
                        foreach (var tag in device.IoTags)
                        {
                            // Tags whose ClassType has no plain counterpart come back null and are
                            // left out of the tree.
                            var newTag = SwitchIOTagToTag(tag.ClassType);
                            if (newTag == null)
                            {
                                continue;
                            }
                            UpdataTagData(newTag, tag);
                            group.Tags.Add(newTag);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WarnException(ex);
                }

            }
        }

        /// <summary>
        /// Copies Name, Value and Description onto the new tag. Range and precision (MaxValue,
        /// MinValue, Digits) are copied only when the new tag is a real tag and the source is a
        /// real IO tag.
        /// </summary>
        private void UpdataTagData(ITag newTag, IIOTag tag)
        {
            newTag.Name = tag.Name;
            newTag.Value = tag.Value;
            newTag.Description = tag.Description;
            if (newTag is IRealTag realnewTag)
            {
                if (tag is IRealIOTag realTag)
                {
                    realnewTag.MaxValue = realTag.MaxValue;
                    realnewTag.MinValue = realTag.MinValue;
                    realnewTag.Digits = realTag.Digits;
                }
            }

        }

        /// <summary>
        /// Maps the IO tag's ClassType text to a new, empty plain tag of the matching value type.
        /// The comparison is exact and case-sensitive, and any other text returns null.
        /// </summary>
        private ITag SwitchIOTagToTag(string classType)
        {
            switch (classType)
            {
                case "BoolIOTag":
                    return new BoolTag();
                case "StringIOTag":
                    return new StringTag();
                case "SByteIOTag":
                    return new SByteTag();
                case "ByteIOTag":
                    return new ByteTag();
                case "Int16IOTag":
                    return new Int16Tag();
                case "UInt16IOTag":
                    return new UInt16Tag();
                case "Int32IOTag":
                    return new Int32Tag();
                case "UInt32IOTag":
                    return new UInt32Tag();
                case "LongIOTag":
                    return new LongTag();
                case "ULongIOTag":
                    return new ULongTag();
                case "FloatIOTag":
                    return new FloatTag();
                case "DoubleIOTag":
                    return new DoubleTag();
                case "DateTimeIOTag":
                    return new DateTimeTag();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parses the JSON into a TagGroup and forces its Name to serviceName, so the stored root
        /// always matches the key. A known service has the new groups merged into its existing
        /// tree; an unknown service stores the parsed tree as is. The whole set of service groups
        /// is then saved. A parse failure, or any exception, is logged and returns false.
        /// Unparseable JSON that yields null returns false without logging.
        /// </summary>
        public bool AddServiceModuleGroup(string serviceName, string serGroup)
        {
            try
            {
                var project = ServerHostManager.GetServerHost().Project;
                var objects = project.Objects;
                var group = JsonHelper.JsonDeserialize<TagGroup>(serGroup);
                if (group == null)
                {
                    return false;
                }
                //检查json模块名与传值模块名是否一致，否则设置模块名
                if (group.Name != serviceName)
                {
                    group.Name = serviceName;
                }
                if (_ioLinkServer.NetServiceIOGroups.ContainsKey(serviceName))
                {
                    //将新传值的组数据合并到已有的组
                    MergeNetServiceTagGroup(_ioLinkServer.NetServiceIOGroups[serviceName], group);
                }
                else
                {
                    _ioLinkServer.NetServiceIOGroups.Add(serviceName, group);
                }

                _ioLinkServer.SaveNetServiceGroups();
                return true;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns false for an unknown service. A null or empty groups list removes the whole
        /// service. Otherwise the listed groups are pruned from its tree, matched by FullName at
        /// any depth, and the service is dropped once its root has no subgroups left. Every
        /// successful path saves and returns true.
        /// </summary>
        public bool DeleteServiceModuleGroup(string serviceName, List<string> groups)
        {
            if (!_ioLinkServer.NetServiceIOGroups.ContainsKey(serviceName))
            {
                return false;
            }
            if (groups == null || groups.Count == 0)
            {
                _ioLinkServer.NetServiceIOGroups.Remove(serviceName);
            }
            else
            {
                DeleteAppointNetServiceGroups(_ioLinkServer.NetServiceIOGroups[serviceName], groups);
                if (_ioLinkServer.NetServiceIOGroups[serviceName].TagGroups.Count == 0)
                {
                    _ioLinkServer.NetServiceIOGroups.Remove(serviceName);
                }
            }
            _ioLinkServer.SaveNetServiceGroups();
            return true;
        }

        /// <summary>
        /// Walks the children from last to first so that RemoveAt does not shift entries that have
        /// not been visited yet. A removed group's descendants are not inspected; kept groups are
        /// searched recursively. Example: children [A, B, C] with B's FullName listed visit C,
        /// which recurses, then remove B, then visit A, which recurses.
        /// </summary>
        private void DeleteAppointNetServiceGroups(TagGroup tagGroup, List<string> groups)
        {
            if (tagGroup.TagGroups.Count == 0)
            {
                return;
            }
            for (int i = tagGroup.TagGroups.Count - 1; i >= 0; i--)
            {
                if (groups.Contains(tagGroup.TagGroups[i].FullName))
                {
                    tagGroup.TagGroups.RemoveAt(i);
                }
                else
                {
                    DeleteAppointNetServiceGroups(tagGroup.TagGroups[i], groups);
                }
            }

        }

        /// <summary>
        /// Collects every group FullName under the service, depth-first, skipping any name already
        /// collected. An unknown service gives an empty list.
        /// </summary>
        public List<string> GetNetServiceGroups(string serviceName, bool addServiceName = false)
        {
            List<string> groups = new List<string>();
            if (_ioLinkServer.NetServiceIOGroups.ContainsKey(serviceName))
            {
                GetServiceTagGroups(_ioLinkServer.NetServiceIOGroups[serviceName], serviceName, groups, addServiceName);
            }
            return groups;
        }

        private void GetServiceTagGroups(TagGroup tagGroup, string serviceName, List<string> list, bool addServiceName)
        {
            foreach (var group in tagGroup.TagGroups)
            {
                var groupName = group.FullName;
                if (!addServiceName)
                {
                    // Strips the service name and one separator character. Example: service "S"
                    // and group "S.IO.L1" give "IO.L1". The cut assumes the FullName starts with
                    // the service name followed by one character.
                    groupName = groupName.Substring(serviceName.Length + 1);
                }
                if (!list.Contains(groupName))
                {
                    list.Add(groupName);
                }

                GetServiceTagGroups(group, serviceName, list, addServiceName);
            }
        }

        /// <summary>
        /// Expects "service.group[.group...].tag", with at least three segments. The first segment
        /// picks the stored service root, the middle segments walk TagGroups by name, and the last
        /// is looked up in that group's Tags. Example: "S.IO.T1" goes to root S, then group IO,
        /// then tag T1. An unknown service, a missing middle group or too few segments returns
        /// null.
        /// </summary>
        public ITag GetNetServiceTag(string tagPath)
        {
            if (string.IsNullOrEmpty(tagPath))
            {
                return null;
            }
            var split = tagPath.Split('.');
            if (split.Length < 3)
            {
                return null;
            }
            if (!_ioLinkServer.NetServiceIOGroups.ContainsKey(split[0]))
            {
                return null;
            }
            var group = _ioLinkServer.NetServiceIOGroups[split[0]];
            for (int i = 1; i < split.Length; i++)
            {

                if (i == split.Length - 1)
                {
                    return group.Tags[split[i]];
                }
                else
                {
                    // Relies on the TagGroups name indexer returning null for a missing name, as
                    // the check below expects.
                    group = group.TagGroups[split[i]];
                    if (group == null)
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 合并新的服务模块变量组
        /// </summary>
        /// <param name="mergeTagGroup"></param>
        /// <param name="tagGroup"></param>
        private void MergeNetServiceTagGroup(TagGroup mergeTagGroup, TagGroup tagGroup)
        {
            // Merges recursively by group Name. An incoming group with no same-named counterpart
            // is attached as is, subtree included. A matching group is descended into. Only
            // subgroups are merged, so the tags on a group that already exists are left as they
            // were.
            foreach (var group in tagGroup.TagGroups)
            {

                var curGroup = mergeTagGroup.TagGroups[group.Name];
                if (curGroup == null)
                {
                    mergeTagGroup.TagGroups.Add(group);
                }
                else
                {
                    MergeNetServiceTagGroup(curGroup, group);
                }


            }
        }

        /// <summary>
        /// The service must exist in NetServiceIOGroups, but the tags are read from the project's
        /// object table under "service.group", not from the stored tree. Objects that are not
        /// TagGroups, or whose FullName does not start with the service name, are skipped. Only the
        /// group's direct tags are listed, not those of nested groups. Any exception is logged and
        /// the names gathered so far are returned.
        /// </summary>
        public List<string> GetNetServiceTagNames(string serviceName, List<string> groups, bool addServiceName)
        {
            var list = new List<string>();
            try
            {
                if (!_ioLinkServer.NetServiceIOGroups.ContainsKey(serviceName))
                {
                    return list;
                }
                var project = ServerHostManager.GetServerHost().Project;
                foreach (var group in groups)
                {
                    var allName = serviceName + '.' + group;
                    if (!(project.Objects[allName] is TagGroup tagGroup))
                    {
                        continue;
                    }
                    if (!tagGroup.FullName.StartsWith(serviceName))
                    {
                        continue;
                    }
                    foreach (var tag in tagGroup.Tags)
                    {
                        var name = tag.FullName;
                        if (!addServiceName)
                        {
                            // Removes "service." from the front. Example: "S.IO.T1" with service
                            // "S" gives "IO.T1".
                            name = name.Substring(serviceName.Length + 1);
                        }
                        list.Add(name);
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return list;
            }

        }

        /// <summary>
        /// Returns the stored tree object itself, so changes made by the caller affect what
        /// SaveNetServiceGroups persists later.
        /// </summary>
        public TagGroup GetNetIOTagGroup(string netName)
        {
            if (!_ioLinkServer.NetServiceIOGroups.ContainsKey(netName))
            {
                return null;
            }

            return _ioLinkServer.NetServiceIOGroups[netName];
        }

        /// <summary>
        /// Ensures that every multi-segment group path exists under tagGroup. Single-segment names
        /// such as "IO" are skipped, because tagGroup already stands for the root.
        /// </summary>
        private void GenerateTagGroup(TagGroup tagGroup, List<DeviceGroupName> groupNames)
        {

            foreach (var groups in groupNames)
            {
                var split = groups.Name.Split('.');
                if (split.Length == 1)
                {
                    continue;
                }
                var group = tagGroup;
                for (int i = 1; i < split.Length; i++)
                {
                    group = AddGroup(group, split[i]);
                }
            }



        }

        /// <summary>
        /// Gets or creates a child by Name and returns it, so callers can chain calls down a path
        /// one segment at a time. Repeated paths reuse the existing nodes instead of creating
        /// duplicates.
        /// </summary>
        private TagGroup AddGroup(TagGroup tagGroup, string name)
        {
            if (tagGroup.TagGroups[name] == null)
            {
                var group = new TagGroup();
                group.Name = name;
                tagGroup.TagGroups.Add(group);
                return group;
            }
            else
            {
                return tagGroup.TagGroups[name];

            }
        }



        /// <summary>
        /// Group names in the DAQ manager's order, exactly as stored, with no root trimming.
        /// </summary>
        public List<string> GetIOGroupListInfo()
        {
            List<string> groupList = new List<string>();
            foreach (var groups in _ioLinkServer.DAQManager.DeviceGroupNames)
            {
                groupList.Add(groups.Name);
            }
            return groupList;
        }

        /// <summary>
        /// The full name of each device, in the DAQ manager's enumeration order.
        /// </summary>
        public List<string> GetDeviceListInfo()
        {
            List<string> deviceList = new List<string>();
            foreach ( var item in _ioLinkServer.DAQManager.Devices)
            {
                deviceList.Add(item.FullName);
            }                       
            return deviceList;
        }

        /// <summary>
        /// DeviceMessage is 0 for a real device and 1 for a null one, which carries only a
        /// description. Enum states are cast to byte. ChannelInfo comes from the first configured
        /// channel, or from the controller's current session when no channels are configured, and
        /// can end up null when neither exists.
        /// </summary>
        public DeviceStatusInfo GetDeviceStatusInfo(BaseDevice device)
        {
            DeviceStatusInfo deviceStatusInfo = new DeviceStatusInfo();
            if (device == null)
            {
                deviceStatusInfo.DeviceMessage = 1;
                deviceStatusInfo.Description = "device is null ";
            }
            else
            {

                deviceStatusInfo.DevicePath = device.FullName;
                deviceStatusInfo.Enable = device.Enable;
                deviceStatusInfo.AssetsCode = device.AssetsCode;
                deviceStatusInfo.DeviceMessage = 0;
                deviceStatusInfo.ChannelStatus = (byte)device.ChannelStatus;
                deviceStatusInfo.DeviceStatus = (byte)device.DeviceStatus;
                deviceStatusInfo.DeviceType = device.DeviceType;
                deviceStatusInfo.TagCount = device.IoTags.Count;
                deviceStatusInfo.GroupName = device.DeviceGroupName;
                if (device.Channels.Count > 0)
                {
                    deviceStatusInfo.ChannelInfo = device.Channels[0].ToString();
                }
                else
                {
                    deviceStatusInfo.ChannelInfo = device.IOController?.Session?.ToString();
                }
                deviceStatusInfo.DeviceInfo = device?.ProtocolConfig?.ToString();
                deviceStatusInfo.Description = device?.Description;
                deviceStatusInfo.Timeout = device.Timeout;
                deviceStatusInfo.LastScanTime = device.LastScanTime;
            }
            return deviceStatusInfo;
        }

        /// <summary>
        /// One status entry per device, in the DAQ manager's order, each built by
        /// GetDeviceStatusInfo.
        /// </summary>
        public List<DeviceStatusInfo> GetAllDevicesStatuInfo()
        {
            List<DeviceStatusInfo> deviceStatusInfoList = new List<DeviceStatusInfo>();
            foreach (var device in _ioLinkServer.DAQManager.Devices)
            {
                DeviceStatusInfo deviceStatusInfo = GetDeviceStatusInfo(device);
                deviceStatusInfoList.Add(deviceStatusInfo);
            }

            return deviceStatusInfoList;
        }

        /// <summary>
        /// Works in two modes. With no dictionary, matching devices go into the returned list. With
        /// a dictionary, they are added to it keyed by FullName, skipping keys already present, and
        /// the returned list stays empty apart from the "can not find" placeholder. An empty group
        /// name yields a single error entry with DeviceMessage 1.
        /// </summary>
        private List<DeviceStatusInfo> DevicesByGroup(string groupName, Dictionary<string, DeviceStatusInfo> deviceStatusInfo = null)
        {
            List<DeviceStatusInfo> deviceStatusInfoList = new List<DeviceStatusInfo>();
            if (string.IsNullOrEmpty(groupName))
            {
                DeviceStatusInfo deviceStatusInfoTemp = new DeviceStatusInfo()
                {
                    DeviceMessage = 1,
                    Description = "groupName is null or empty"
                };
                deviceStatusInfoList.Add(deviceStatusInfoTemp);
            }
            else
            {
                foreach (var device in _ioLinkServer.DAQManager.Devices)
                {
                    // Both sides are lower-cased, so "Line1" matches a device group "LINE1".
                    if (device.DeviceGroupName.ToLower() == groupName.ToLower()) //divece group to lower
                    {
                        DeviceStatusInfo deviceStatusInfoTemp = GetDeviceStatusInfo(device);
                        if (deviceStatusInfo == null)
                        {
                            deviceStatusInfoList.Add(deviceStatusInfoTemp);
                        }
                        else if (!deviceStatusInfo.ContainsKey(device.FullName))
                        {
                            deviceStatusInfo.Add(device.FullName, deviceStatusInfoTemp);
                        }
                    }
                }

                if (deviceStatusInfoList.Count == 0)
                {
                    DeviceStatusInfo deviceStatusInfoTemp = new DeviceStatusInfo()
                    {
                        DeviceMessage = 1,
                        Description = "can not find this group"
                    };
                    deviceStatusInfoList.Add(deviceStatusInfoTemp);
                }
            }

            return deviceStatusInfoList;
        }

        /// <summary>
        /// A null list returns every device. Each path that names a BaseDevice in the project's
        /// objects adds that device. Any other path, whether it names another object or nothing, is
        /// treated as a group name and expands to the devices in that group. Results are keyed by
        /// FullName, so a device named both directly and through its group appears once. Names that
        /// match nothing contribute nothing, because DevicesByGroup's placeholder list is ignored
        /// here.
        /// </summary>
        public List<DeviceStatusInfo> GetDevicesInfo(List<string> devicePaths = null)
        {
            if (devicePaths == null)
            {
                return GetAllDevicesStatuInfo();
            }

            Dictionary<string, DeviceStatusInfo> resultTemp = new Dictionary<string, DeviceStatusInfo>();

            var objects = ServerHostManager.GetServerHost().Project.Objects;
            foreach (var item in devicePaths)
            {
                if (objects.ContainsKey(item))
                {
                    if (objects[item] is BaseDevice device)
                    {
                        if (!resultTemp.ContainsKey(device.FullName))
                        {
                            DeviceStatusInfo deviceStatusInfo = GetDeviceStatusInfo(device);
                            resultTemp.Add(device.FullName, deviceStatusInfo);
                        }
                    }
                    else
                    {
                        DevicesByGroup(item, resultTemp);
                    }

                }
                else
                {
                    DevicesByGroup(item, resultTemp);
                }

            }

            var result = new List<DeviceStatusInfo>();
            foreach (var item in resultTemp.Values)
            {
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Looks up LoadProgram on the device's runtime type by name alone, which throws
        /// AmbiguousMatchException if the type has overloads of that name. programData is passed as
        /// the only argument and the method's result is returned unchanged. Null means an empty
        /// name or no such method.
        /// </summary>
        public object WriteSecsProgram(string deviceFullName, byte[] programData)
        {
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("LoadProgram");
            if (method != null)
            {
                return method.GetMethodInvoker().Invoke(device, new object[] { programData });
            }

            return null;
        }

        /// <summary>
        /// 发送SEcs命令
        /// </summary>
        /// <param name="deviceFullName">设备路径（string）</param>
        /// <param name="cmd">指令内容（byte[]）</param>
        /// <returns>发送结果（object）</returns>
        [Script(VisibleLevel.User, "发送secs命令", "deviceFullName:设备路径（string），cmd:指令内容（byte[]）")]
        [APIAttribute]
        public object SendSecsCommand(string deviceFullName, byte[] cmd)
        {
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            // The signature-specific GetMethod finds only a SendCommand overload taking a single
            // byte[]. Any other overload is not considered, and the method returns null.
            var method = device.GetType().GetMethod("SendCommand", new[] { typeof(byte[]) });
            if (method != null)
            {
                return method.GetMethodInvoker().Invoke(device, new object[] { cmd });
            }

            return null;
        }

        /// <summary>
        /// 下载Secs程序
        /// </summary>
        /// <param name="deviceFullName">设备路径（string）</param>
        /// <param name="bodyType">程序数据类型</param>
        /// <param name="ppid">PPID</param>
        /// <param name="ppbody">程序内容</param>
        /// <returns>结果（InvokeResult）</returns>
        [Script(VisibleLevel.User, "下载程序", "deviceFullName:设备路径（string），bodyType:程序数据类型,ppid:PPID(int),ppbody:程序内容(object）")]
        [APIAttribute]
        public InvokeResult DownLoadSecsProgram(string deviceFullName, int bodyType, int ppid, object ppbody)
        {
            // Arguments are passed in the order bodyType, ppid, ppbody, and the result is unboxed
            // to bool. The device's DownLoadProgram must therefore take those three and return
            // bool. An empty device name is reported as a missing device.
            var ret = new InvokeResult();
            if (string.IsNullOrEmpty(deviceFullName))
            {
                ret.IsSuccess = false;
                ret.Message = "设备不存在";
                return ret;
            }
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("DownLoadProgram");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { bodyType, ppid, ppbody });
                ret.IsSuccess = (bool)flag;
                return ret;
            }
            ret.IsSuccess = false;
            ret.Message = "DownLoadProgram 方法不存在";
            return ret;
        }
        /// <summary>
        /// Secs读取Secs指令
        /// </summary>
        /// <param name="deviceFullName">设备路径（string）</param>
        /// <returns>读取结果（object）</returns>
        [Script(VisibleLevel.User, "读取secs指令", "deviceFullName:设备路径（string)")]
        [APIAttribute]
        public object ReadSecsCommandFromBuffer(string deviceFullName)
        {
            // Invokes the device's parameterless ReadSecsCommandFromBuffer and returns whatever it
            // gives back, or null when the name is empty or the method does not exist.
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("ReadSecsCommandFromBuffer");
            if (method != null)
            {
                return method.GetMethodInvoker().Invoke(device, new object[] { });
            }

            return null;
        }


        /// <summary>
        /// Each key is a path into the live system configuration. The current value's runtime type
        /// decides how the string is converted. Example: a key whose value is currently int 502,
        /// given "503", is set to int 503. Keys are applied one by one with no rollback, so if the
        /// third key fails, the first two are already changed and the result is false. A null
        /// current value or a failed conversion also ends in false.
        /// </summary>
        public bool SetSysConfig(Dictionary<string, string> config)
        {
            try
            {
                var setting = SystemConfigService.GetInstance().SystemConfig;
                foreach (var item in config)
                {
                    var old = ReflectionHelper.GetValueByPath(setting, item.Key);
                    var value = Convert.ChangeType(item.Value, old.GetType());
                    ReflectionHelper.SetValueByPath(setting, item.Key, value);
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }

        }

        /// <summary>
        /// Saves only when every key was applied. After a failed SetSysConfig, any keys already
        /// changed stay in memory unsaved, and the method returns false.
        /// </summary>
        public bool SaveSysConfig(Dictionary<string, string> config)
        {
            try
            {
                if (SetSysConfig(config))
                {
                    var setting = SystemConfigService.GetInstance().SystemConfig;
                    SystemConfigService.GetInstance().Save(setting);
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        /// <summary>
        /// Serializes the live configuration with JsonHelper and parses it back, so the JObject
        /// shows exactly what that serializer writes.
        /// </summary>
        public JObject GetSysConfig()
        {
            var setting = SystemConfigService.GetInstance().SystemConfig;
            var json = JsonHelper.JsonSerialize(setting);
            var result = JObject.Parse(json);
            return result;
        }



        /// <summary>
        /// The JObject is rendered to a string and deserialized into the type of SetRepice's first
        /// parameter, so the device decides the recipe's shape. Returns true whether or not the
        /// device has the method.
        /// </summary>
        public bool SetRepice(string deviceFullName, JObject repice)
        {
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("SetRepice");
            if (method != null)
            {
                var invoker = method.GetMethodInvoker();
                var argType = method.GetParameters().First().ParameterType;
                var arg = JsonHelper.JsonDeserialize(repice.ToString(), argType);
                invoker.Invoke(device, new object[] { arg });
            }
            return true;
        }

        /// <summary>
        /// The device is chosen by the "AssetsCode" field inside the payload. Only a VirtualDevice
        /// handles the upload, and its InvokeResult is returned directly. Any other device type, or
        /// no matching device, gives a failure result with a message.
        /// </summary>
        [APIAttribute]
        public InvokeResult UpLoadEapData(JObject data)
        {
            var ret = new InvokeResult();
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == data["AssetsCode"].Value<string>());
            if (device != null)
            {
                Logger.Trace("#EAP " + device.FullName + " 收到数据");
                if (device is VirtualDevice virdevice)
                {
                    var oo = virdevice.UpLoadEapData(data);

                    return oo;
                }
                else
                {
                    ret.IsSuccess = false;
                    ret.Message = "设备上不存在UploadEapData的方法";
                }
            }
            else
            {
                ret.IsSuccess = false;
                ret.Message = "设备不存在";
            }
            return ret;
        }

        /// <summary>
        /// 下发Api的数据
        /// </summary>
        /// <param name="AssetsCode">设备编码（string）</param>
        /// <param name="url">地址（string）</param>
        /// <param name="data">下发数据（object）</param>
        /// <returns>结果（string）</returns>
        [Script(VisibleLevel.User, "下发Api的数据", "AssetsCode:设备编码（string），url:地址（string），data:下发数据（object）", "返回：结果（string）")]
        [APIAttribute]
        public string DownloadApiData(string AssetsCode, string url, object data)
        {
            // Passes url and data as two arguments to the device's DownloadApiData and casts its
            // result to string. A missing device or method is logged and returns an empty string.
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == AssetsCode);
            if (device != null)
            {
                var method = device.GetType().GetMethod("DownloadApiData");
                if (method != null)
                {
                    var invoker = method.GetMethodInvoker();
                    var argType = method.GetParameters().First().ParameterType;
                    var oo = invoker.Invoke(device, new object[] { url, data });
                    return (string)oo;
                }
                else
                {
                    Logger.Warn("DownloadApiData,设备上不存在UploadEapData的方法");
                }
            }
            else
            {
                Logger.Warn("DownloadApiData,设备不存在");
            }
            return string.Empty;
        }

        /// <summary>
        /// 写入DatabaseDevice
        /// </summary>
        /// <param name="AssetsCode">设备编码（string）</param>
        /// <param name="sql">sql语句（string）</param>
        /// <returns>是否成功（bool）</returns>
        [Script(VisibleLevel.User, "写入DatabaseDevice", "AssetsCode:设备编码（string）", "sql:sql语句（string）", "返回：是否成功（bool）")]
        [APIAttribute]
        public bool ExcuteSqlData(string AssetsCode, string sql)
        {
            // The device's ExcuteSqlData result is cast to InvokeResult and only its IsSuccess
            // flag is returned. A missing device or method is logged and returns false.
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == AssetsCode);
            if (device != null)
            {
                var method = device.GetType().GetMethod("ExcuteSqlData");
                if (method != null)
                {
                    var invoker = method.GetMethodInvoker();
                    var argType = method.GetParameters().First().ParameterType;
                    var oo = invoker.Invoke(device, new object[] { sql });
                    return ((InvokeResult)oo).IsSuccess;
                }
                else
                {
                    Logger.Info("ExcuteSqlData,设备上不存在ExcuteSqlData的方法");
                }
            }
            else
            {
                Logger.Info("ExcuteSqlData,设备不存在");
            }
            return false;
        }

        /// <summary>
        /// 获取DataTable的一个值
        /// </summary>
        /// <param name="AssetsCode">设备编码（string）</param>
        /// <param name="sql">sql语句（string）</param>
        /// <returns>值（string）</returns>
        [Script(VisibleLevel.User, "获取DataTable的一个值", "AssetsCode:设备编码（string）", "sql:sql语句（string）", "返回：值（string）")]
        [APIAttribute]
        public object GetTableValue(string AssetsCode, string sql)
        {
            // Returns the device method's result as it is, or null after logging when the device
            // or the GetTableValue method is missing.
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == AssetsCode);
            if (device != null)
            {
                var method = device.GetType().GetMethod("GetTableValue");
                if (method != null)
                {
                    var invoker = method.GetMethodInvoker();
                    var argType = method.GetParameters().First().ParameterType;
                    var oo = invoker.Invoke(device, new object[] { sql });
                    return oo;
                }
                else
                {
                    Logger.Info("GetTableValue,设备上不存在GetTableValue的方法");
                }
            }
            else
            {
                Logger.Info("GetTableValue,设备不存在");
            }
            return null;
        }

        /// <summary>
        /// 获取DataTable的一个值
        /// </summary>
        /// <param name="AssetsCode">设备编码（string）</param>
        /// <param name="sql">sql语句（string）</param>
        /// <returns>值（string）</returns>
        [Script(VisibleLevel.User, "获取DataTable的一个值", "AssetsCode:设备编码（string）", "sql:sql语句（string）", "返回：值（string）")]
        [APIAttribute]
        public object GetTableValueList(string AssetsCode, string sql)
        {
            // Same flow as GetTableValue, but it invokes the device's GetTableValueList.
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == AssetsCode);
            if (device != null)
            {
                var method = device.GetType().GetMethod("GetTableValueList");
                if (method != null)
                {
                    var invoker = method.GetMethodInvoker();
                    var argType = method.GetParameters().First().ParameterType;
                    var oo = invoker.Invoke(device, new object[] { sql });
                    return oo;
                }
                else
                {
                    Logger.Info("GetTableValueList,设备上不存在GetTableValueList的方法");
                }
            }
            else
            {
                Logger.Info("GetTableValue,设备不存在");
            }
            return null;
        }

        /// <summary>
        /// Picks the device by the payload's "AssetsCode" field. It deserializes the payload into
        /// the first parameter's type and passes it together with methodName, in that order. The
        /// device's return value is cast to InvokeResult.
        /// </summary>
        public InvokeResult UpLoadEapDataWay(string methodName, JObject data)
        {
            var ret = new InvokeResult();
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == data["AssetsCode"].Value<string>());
            if (device != null)
            {
                var method = device.GetType().GetMethod("UpLoadEapDataWay");
                if (method != null)
                {
                    var invoker = method.GetMethodInvoker();
                    var argType = method.GetParameters().First().ParameterType;
                    var arg = JsonHelper.JsonDeserialize(data.ToString(), argType);
                    var oo = invoker.Invoke(device, new object[] { arg, methodName });
                    return (InvokeResult)oo;
                }
                else
                {
                    ret.IsSuccess = false;
                    ret.Message = "设备上不存在UploadEapData的方法";
                }
            }
            else
            {
                ret.IsSuccess = false;
                ret.Message = "设备不存在";
            }
            return ret;
        }

        /// <summary>
        /// Same reflective pattern as SetRepice: the JObject is converted to the first parameter's
        /// type of StartBatchByJob. True is returned whether or not the method exists.
        /// </summary>
        public bool StartBatchByJob(string deviceFullName, JObject batchinfo)
        {
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("StartBatchByJob");
            if (method != null)
            {
                var invoker = method.GetMethodInvoker();
                var argType = method.GetParameters().First().ParameterType;
                var arg = JsonHelper.JsonDeserialize(batchinfo.ToString(), argType);
                invoker.Invoke(device, new object[] { arg });
            }
            return true;
        }

        /// <summary>
        /// Same as StartBatchByJob, but it targets the device's StartBatchById.
        /// </summary>
        public bool StartBatchById(string deviceFullName, JObject batchinfo)
        {
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("StartBatchById");
            if (method != null)
            {
                var invoker = method.GetMethodInvoker();
                var argType = method.GetParameters().First().ParameterType;
                var arg = JsonHelper.JsonDeserialize(batchinfo.ToString(), argType);
                invoker.Invoke(device, new object[] { arg });
            }
            return true;
        }

        /// <summary>
        /// 根据设备编码批量写入数值
        /// </summary>
        /// <param name="assetsCode">设备编码（string）</param>
        /// <param name="recipeItems">批量写入的变量名与值的键值对(Dictionary<string, object>)</param>
        /// <param name="timeOut">写入超时时间(int)</param>
        /// <returns>写入结果</returns>
        public InvokeResult LoadRecipe(string assetsCode, Dictionary<string, object> recipeItems, int timeOut = 500)
        {
            // Delegates to the device's own LoadRecipe with a default timeout of 500, and returns
            // its result. An unknown asset code gives a failure result with a message.
            var ret = new InvokeResult();
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == assetsCode);
            if (device != null)
            {
                return device.LoadRecipe(recipeItems, timeOut);
            }
            ret.IsSuccess = false;
            ret.Message = "设备不存在";
            return ret;
        }

        /// <summary>
        /// 根据设备编码批量写入数值
        /// </summary>
        /// <param name="assetsCode">设备编码（string）</param>
        /// <param name="taskItems">批量写入的变量名与值的键值对(Dictionary<string, object>)</param>
        /// <param name="timeOut">写入超时时间(int)</param>
        /// <returns>写入结果</returns>
        [Script(VisibleLevel.User, "根据设备编码批量写入数值", "assetsCode:设备编码（string）,taskItems:批量写入的变量名与值的键值对(Dictionary<string, object>),timeOut:写入超时时间(int)", "返回：写入结果")]
        [APIAttribute]

        public bool LoadTask(string assetsCode, IDictionary<string, object> taskItems, int timeOut = 5000)
        {
            // Copies the IDictionary into a Dictionary because device.LoadRecipe is called with
            // that type. The default timeout here is 5000, ten times LoadRecipe's 500. Only the
            // IsSuccess flag reaches the caller, and an unknown asset code is logged and returns
            // false.
            var result = new InvokeResult();
            var items = new Dictionary<string, object>();
            foreach (var item in taskItems)
            {
                items[item.Key] = item.Value;
            }

            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == assetsCode);
            if (device != null)
            {
                return device.LoadRecipe(items, timeOut).IsSuccess;
            }
            Logger.Warn(assetsCode + " 设备不存在");
            return false;
        }

        /// <summary>
        /// Looks the device up by asset code and returns the device's own StopProduction result.
        /// </summary>
        public bool StopProduction(string assetsCode)
        {
            var result = new InvokeResult();
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == assetsCode);
            return device.StopProduction();
        }

        /// <summary>
        /// The counterpart of StopProduction: returns the device's StartProduction result.
        /// </summary>
        public bool StartProduction(string assetsCode)
        {
            var result = new InvokeResult();
            var device = _ioLinkServer.DAQManager.GetValues().FirstOrDefault(t => t.AssetsCode == assetsCode);
            return device.StartProduction();
        }

        /// <summary>
        /// 下载程序到CNC（返回：InvokeResult）
        /// </summary>
        /// <param name="deviceFullName">设备路径</param>
        /// <param name="programdata">cnc程序内容</param>
        /// <returns>InvokeResult</returns>
        [Script(VisibleLevel.User, "下载程序到CNC（返回：InvokeResult）", "deviceFullName:设备路径,programdata cnc程序内容", "InvokeResult")]
        public InvokeResult DownCNCProgram(string deviceFullName, byte[] programdata)
        {
            // An empty name gives a failure result with a message. Otherwise the device's
            // DownCNCProgram is invoked with the program bytes and its bool result becomes
            // IsSuccess. When the method does not exist, the result is returned as it was
            // constructed.
            var result = new InvokeResult();
            if (string.IsNullOrEmpty(deviceFullName))
            {
                result.Message = "设备不存在";
                result.IsSuccess = false;
                return result;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("DownCNCProgram");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { programdata });
                result.IsSuccess = (bool)flag;
            }
            return result;
        }

        /// <summary>
        /// 通过资产编码下载程序到CNC（返回：InvokeResult）
        /// </summary>
        /// <param name="assetcode">资产编码</param>
        /// <param name="programdata">cnc程序内容</param>
        /// <returns>InvokeResult</returns>
        [Script(VisibleLevel.User, "通过资产编码下载程序到CNC（返回：InvokeResult）", "assetcode:资产编码,programdata cnc程序内容", "InvokeResult")]
        [APIAttribute]

        public object DownCNCProgramByAssetCode(string assetcode, byte[] programdata)
        {
            // Same as DownCNCProgram, except the device is found by asset code through
            // GetDevcieByAssectCode.
            var result = new InvokeResult();
            if (string.IsNullOrEmpty(assetcode))
            {
                result.Message = "设备不存在";
                result.IsSuccess = false;
                return result;
            }

            var device = GetDevcieByAssectCode(assetcode);
            var method = device.GetType().GetMethod("DownCNCProgram");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { programdata });
                result.IsSuccess = (bool)flag;
            }
            return result;
        }

        /// <summary>
        /// 上传CNC的程序（返回：byte[]）
        /// </summary>
        /// <param name="deviceFullName">设备路径</param>
        /// <param name="programName">程序名称</param>
        /// <returns>byte[]</returns>
        [Script(VisibleLevel.User, "上传CNC的程序（返回：byte[]）", "deviceFullName:设备路径,programName 程序名称", "byte[]")]
        [APIAttribute]
        public object UploadCNCProgram(string deviceFullName, string programName)
        {
            // Invokes the device's UploadProgram with the program name and returns its result, for
            // example the program bytes, or null when the name is empty or the method does not
            // exist.
            if (string.IsNullOrEmpty(deviceFullName))
            {
                Logger.Warn("{deviceFullName} 设备不存在");
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device.GetType().GetMethod("UploadProgram");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { programName });
                return flag;
            }
            return null;
        }

        /// <summary>
        /// 通过资产编码上传CNC程序
        /// </summary>
        /// <param name="assetcode">设备资产编码</param>
        /// <param name="programName">程序名称</param>
        /// <returns>byte[]</returns>
        [Script(VisibleLevel.User, "通过资产编码上传CNC程序", "assetsCodes:设备资产编码集合,programName 程序名称", "byte[]")]
        [APIAttribute]
        public object UploadCNCProgramByAssetCode(string assetcode, string programName)
        {
            // The null-conditional lookup makes an unknown asset code yield a null method, so the
            // call returns null.
            if (string.IsNullOrEmpty(assetcode))
            {
                Logger.Warn("{assetcode} 设备不存在");
                return null;
            }

            var device = GetDevcieByAssectCode(assetcode);
            var method = device?.GetType().GetMethod("UploadProgram");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { programName });
                return flag;
            }
            return null;
        }

        /// <summary>
        /// 通过资产编码获取CNC的刀具寿命
        /// </summary>
        /// <param name="assetcode">设备资产编码</param>
        /// <param name="toolNum">工具号</param>
        /// <returns>byte[]</returns>
        [Script(VisibleLevel.User, "通过资产编码获取CNC的刀具寿命", "assetsCodes:设备资产编码集合,toolNum 工具号", "byte[]")]
        [APIAttribute]
        public object GetCNCToolLieftByAssetCode(string assetcode, int toolNum)
        {
            // Invokes the device's GetToolLife with the tool number and returns its result
            // unchanged. An unknown asset code or a missing method gives null.
            if (string.IsNullOrEmpty(assetcode))
            {
                Logger.Warn("{assetcode} 设备不存在");
                return null;
            }

            var device = GetDevcieByAssectCode(assetcode);
            var method = device?.GetType().GetMethod("GetToolLife");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { toolNum });
                return flag;
            }
            return null;
        }

        /// <summary>
        /// 获取CNC的刀具寿命
        /// </summary>
        /// <param name="deviceFullName">设备全路径</param>
        /// <param name="toolNum">工具号</param>
        /// <returns>byte[]</returns>
        [Script(VisibleLevel.User, "获取CNC的刀具寿命", "deviceFullName 设备全路径,toolNum 工具号", "byte[]")]
        [APIAttribute]
        public object GetCNCToolLieft(string deviceFullName, int toolNum)
        {
            // Same as the asset-code variant, but the device is found by full name.
            if (string.IsNullOrEmpty(deviceFullName))
            {
                Logger.Warn("{deviceFullName} 设备不存在");
                return null;
            }

            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            var method = device?.GetType().GetMethod("GetToolLife");
            if (method != null)
            {
                var flag = method.GetMethodInvoker().Invoke(device, new object[] { toolNum });
                return flag;
            }
            return null;
        }

        /// <summary>
        /// 通过设备全路径获取设备的运行状态
        /// </summary>
        /// <param name="deviceFullNames">设备全路径集合</param>
        /// <returns>Dictionary<string, RunState></returns>
        [Script(VisibleLevel.User, "通过资产编码获取设备的运行状态", "List<string> deviceFullNames:设备全路径集合,", "返回Dictionary<string, RunState>")]
        [APIAttribute]
        public Dictionary<string, RunState> GetDeviceRunState(List<string> deviceFullNames)
        {
            // Names that do not resolve are dropped. Keys are the devices' FullName. Two input
            // names that resolve to the same device make ToDictionary throw ArgumentException; for
            // example, ["A","A"] throws rather than returning one entry.
            return deviceFullNames.Select(t => GetDevcieById(t)).Where(t => t != null).ToDictionary(t => t.FullName, t => t.DeviceRunState);
        }

        /// <summary>
        /// 通过资产编码获取设备的运行状态
        /// </summary>
        /// <param name="assetsCodes">设备资产编码集合</param>
        /// <returns>Dictionary<string, RunState></returns>
        [Script(VisibleLevel.User, "通过资产编码获取设备的运行状态", "List<string> ssetsCodes:设备资产编码集合,", "返回Dictionary<string, RunState>")]
        [APIAttribute]
        public Dictionary<string, RunState> GetDeviceRunStateByAssetCode(List<string> assetsCodes)
        {
#pragma warning disable CS8604 // 引用类型参数可能为 null。
            // The first dictionary is keyed by the input codes, so a repeated code throws, and
            // codes with no device are then filtered out. A device without a "System_WorkState"
            // tag reports UnKnown. Otherwise that tag's Value is unboxed to RunState, which
            // requires it to hold that enum or its underlying type.
            return assetsCodes.ToDictionary(t => t, t => GetDevcieByAssectCode(t)).Where(t => t.Value != null).ToDictionary(t => t.Key, t => t.Value?.IoTags["System_WorkState"] == null ? RunState.UnKnown : (RunState)t.Value.IoTags["System_WorkState"].Value);
#pragma warning restore CS8604 // 引用类型参数可能为 null。
        }

        /// <summary>
        /// 通过资产编码获取设备的全路径
        /// </summary>
        /// <param name="assetsCodes">设备资产编码集合</param>
        /// <returns>Dictionary<string, string></returns>
        [Script(VisibleLevel.User, "通过资产编码获取设备的全路径", "List<string> ssetsCodes:设备资产编码集合,", "返回Dictionary<string, string>")]
        [APIAttribute]
        public Dictionary<string, string> GetDeviceFullNameByAssetCode(List<string> assetsCodes)
        {
#pragma warning disable CS8604 // 引用类型参数可能为 null。
            // Maps each asset code that has a device to that device's FullName. Unknown codes are
            // left out and duplicate codes throw.
            return assetsCodes.ToDictionary(t => t, t => GetDevcieByAssectCode(t)).Where(t => t.Value != null).ToDictionary(t => t.Key, t => t.Value?.FullName);
#pragma warning restore CS8604 // 引用类型参数可能为 null。
        }

        /// <summary>
        /// 设置设备的运行状态（返回：void）
        /// </summary>
        /// <param name="deviceFullName">设备路径</param>
        /// <param name="state">运行状态,0：未知，1：运行，2：待机，3：故障，4：停机</param>
        /// <returns>void</returns>
        [Script(VisibleLevel.User, "设置设备的运行状态（返回：void）", "deviceFullName:设备路径,state 运行状态,0：未知，1：运行，2：待机，3：故障，4：停机", "返回void")]
        [APIAttribute]
        public void SetDevcieRunState(string deviceFullName, int state)
        {
            // The int is cast to RunState with no range check, so values outside the listed 0 to 4
            // are stored as they are.
            var workstate = (RunState)state;
            GetDevcieById(deviceFullName).DeviceRunState = workstate;
        }

        [Script(VisibleLevel.User, "查询设备是否在线", "deviceFullNames:设备路径集合", "返回Dictionary<string, bool>")]
        [APIAttribute]
        public Dictionary<string, bool> GetDeviceIsOnLine(List<string> deviceFullNames)
        {
            // An unknown name is still reported, under the name as given, with false. Online means
            // exactly DeviceStatus.Scanning. A repeated name makes ToDictionary throw.
            return deviceFullNames.Select(t => new { Name = t, Device = GetDevcieById(t) }).ToDictionary(t => t.Device?.FullName ?? t.Name, t => t.Device?.DeviceStatus == DeviceStatus.Scanning);
        }

        /// <summary>
        /// 通过资产编码获取设备在线状态
        /// </summary>
        /// <param name="assetsCodes">设备资产编码集合</param>
        /// <returns>Dictionary<string, bool></returns>
        [APIAttribute("通过资产编码获取设备在线状态(返回： Dictionary<string, RunState>)", "List<string> ssetsCodes:设备资产编码集合,", "返回Dictionary<string, RunState>")]
        public Dictionary<string, bool> GetDeviceIsOnLineByAssetCode(List<string> assetsCodes)
        {
#pragma warning disable CS8604 // 引用类型参数可能为 null。
            // Unlike GetDeviceIsOnLine, unknown asset codes are left out rather than reported as
            // false. Repeated codes throw while the first dictionary is built.
            return assetsCodes.ToDictionary(t => t, t => GetDevcieByAssectCode(t)).Where(t => t.Value != null).ToDictionary(t => t.Key, t => t.Value?.DeviceStatus == DeviceStatus.Scanning);
#pragma warning restore CS8604 // 引用类型参数可能为 null。
        }

        [APIAttribute]
        public DataResult DeviceCall(string deviceFullName, string objectId, string methodId, List<ValueData> args)
        {
            // Only a VirtualDevice can service the call, through its Call method. Any exception
            // from that call is caught and its full text is put into Message.
            var result = new DataResult();
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device == null)
            {
                result.IsSuccess = false;
                result.Message = "未找到该设备";
            }
            try
            {
                if (device is VirtualDevice vdev)
                {
                    result.Data = vdev.Call(objectId, methodId, args);
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = "设备未实现此方法";
                }
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.Message = ex.ToString();
            }
            return result;
        }

        [APIAttribute]
        public DataResult DeviceCustomCall(string deviceFullName, string objectId, string methodId, params object[] args)
        {
            // Same flow as DeviceCall, but the arguments are forwarded as a params array to the
            // VirtualDevice's CustomCall.
            var result = new DataResult();
            var device = _ioLinkServer.DAQManager.FindDevice(deviceFullName);
            if (device == null)
            {
                result.IsSuccess = false;
                result.Message = "未找到该设备";
            }
            try
            {
                if (device is VirtualDevice vdev)
                {
                    result.Data = vdev.CustomCall(objectId, methodId, args);
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = "设备未实现此方法";
                }
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.Message = ex.ToString();
            }
            return result;
        }

        /// <summary>
        /// Builds an entity tree from group names, using a map from group name to Entity seeded
        /// with "IO" for the root. The loop starts at index 1, so the first group name is treated
        /// as that root. Each later group is attached to the entity of its parent path, which must
        /// already be in the map or the lookup throws. Devices then hang under their
        /// DeviceGroupName. Returns 1 plus the groups after the first plus the devices. Example:
        /// groups ["IO","IO.L1","IO.L1.C"] and two devices give 5.
        /// </summary>
        private int SearchGroup(Entity entity, DAQManager daqManager)
        {
            var dic = new Dictionary<string, Entity>
            {
                { "IO",entity}
            };
            var allCount = 1;
            for (int i = 1; i < daqManager.DeviceGroupNames.Count; i++)
            {
                var group = daqManager.DeviceGroupNames[i];
                var splits = group.Name.Split('.');
                var pParth = string.Join(".", splits.Take(splits.Length - 1));
                var newEntity = new Entity
                {
                    Name = splits.Last()
                };
                dic[pParth].Children = dic[pParth].Children ?? new List<Entity>();
                dic[pParth].Children.Add(newEntity);
                dic.Add(group.Name, newEntity);
                allCount++;
            }
            foreach (var device in daqManager.Devices)
            {
                var gName = device.DeviceGroupName;
                var parent = dic[gName];
                var newEntity = new Entity
                {
                    Name = device.Name
                };
                parent.Children = parent.Children ?? new List<Entity>();
                parent.Children.Add(newEntity);
                allCount++;
            }
            return allCount;
        }

        /// <summary>
        /// Always returns Code 200 with the IO tree first. If the host has a plug-in named
        /// "TagServer" whose Command is a TagCommand, that command's entities are appended and its
        /// TotalCount is added to this one.
        /// </summary>
        public ResponseBody SearchEntities()
        {
            var hmiData = new HMIData
            {
                Items = new List<Entity>()
            };
            var ret = new ResponseBody
            {
                Code = 200,
                Data = hmiData
            };
            var ioEntity = new Entity
            {
                Name = "IO"
            };
            hmiData.Items.Add(ioEntity);
            hmiData.TotalCount = SearchGroup(ioEntity, _ioLinkServer.DAQManager);
            var tagcommand = _ioLinkServer.ModuleContext.Host.PlugIns.Find(p => p.Name == "TagServer")?.Command as TagCommand;
            var tRet = tagcommand?.SearchEntities();
            if (tRet != null)
            {
                hmiData.Items.AddRange(tRet.Data.Items);
                hmiData.TotalCount += tRet.Data.TotalCount;
            }
            return ret;
        }

        /// <summary>
        /// With no entity name, all devices are used. Otherwise only the named device is used, and
        /// an unknown name gives an empty result. Every property is placed under one entity named
        /// after the first device. The skip and max window is applied to each device's own tag
        /// index, not to a running total. Example: skip 10, max 5 and two devices of 30 tags return
        /// 10 properties, 5 per device, while TotalCount is 60.
        /// </summary>
        public ResponseBody SearchProperties(string entityFullName, int skipCount, int maxResultCount)
        {
            var hmiData = new HMIData
            {
                Items = new List<Entity>()
            };
            var ret = new ResponseBody
            {
                Code = 200,
                Data = hmiData
            };
            var devices = new List<BaseDevice>();
            if (string.IsNullOrEmpty(entityFullName))
            {
                _ioLinkServer.DAQManager.Devices.ForEach(o => { devices.Add(o); });
            }
            else
            {
                var device = GetDevcieById(entityFullName);
                if (device != null)
                {
                    devices.Add(device);
                }
            }
            if (devices.Count > 0)
            {
                var entity = new Entity
                {
                    Name = devices[0].Name,
                    Properties = new List<EntityProperty>()
                };
                hmiData.Items.Add(entity);
                foreach (var device in devices)
                {
                    for (int i = 0; i < device.IoTags.Count; i++)
                    {
                        hmiData.TotalCount++;
                        if (i >= skipCount && i < skipCount + maxResultCount)
                        {
                            var iotag = device.IoTags[i];
                            var property = new EntityProperty
                            {
                                Name = iotag.Name,
                                FullName = iotag.FullName,
                                Type = iotag.ValueType.Name,
                                Desc = iotag.Description,
                            };
                            entity.Properties.Add(property);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Groups tag full names by QualityStamp, only for the requested qualities. A null or empty
        /// qualities list returns an empty result. An empty path scans every device, and an unknown
        /// path gives an empty result. Requested qualities that no tag has are absent from the
        /// result instead of mapping to an empty list.
        /// </summary>
        [API]
        public Dictionary<int, List<string>> GetIOTagByQuality(string devicePath, List<int> qualities)
        {
            var data = new Dictionary<int, List<string>>();
            if (qualities == null || qualities.Count == 0)
            {
                return data;
            }
            if (string.IsNullOrEmpty(devicePath))
            {
                foreach (var device in _ioLinkServer.DAQManager.Devices)
                {
                    foreach (var item in device.IoTags)
                    {
                        if (qualities.Contains(item.QualityStamp))
                        {
                            if (!data.ContainsKey(item.QualityStamp))
                            {
                                data.Add(item.QualityStamp, new List<string>());
                            }
                            data[item.QualityStamp].Add(item.FullName);
                        }
                    }
                }
            }
            else
            {
                var device = GetDevcieById(devicePath);
                if (device != null)
                {
                    foreach (var item in device.IoTags)
                    {
                        if (qualities.Contains(item.QualityStamp))
                        {
                            if (!data.ContainsKey(item.QualityStamp))
                            {
                                data.Add(item.QualityStamp, new List<string>());
                            }
                            data[item.QualityStamp].Add(item.FullName);
                        }
                    }
                }
            }
            return data;
        }
    }
}
