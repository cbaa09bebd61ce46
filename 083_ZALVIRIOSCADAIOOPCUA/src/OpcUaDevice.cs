/*
 * Adapts the OPC UA client to the SCADA device framework. Connect builds a fresh client from the
 * OpcUAConfig settings and logs in. Values then arrive in one of two ways: from a single
 * subscription set up before scanning, whose Callback pushes tag values as nodes change, or from
 * polled read packages handled by InvokeReadCommand. Writes look up each node's data type once,
 * cache it, convert the value to it and send the batch. Client errors other than a disconnect, and
 * failed polls, go to TriggerReset, which marks the device failed once until the next Connect
 * clears the flag.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace ZALVIRIO.SCADA.IO.OPCUA
{
    public class OpcUaDevice : VirtualDevice
    {
        private OpcUAConfig _protocolUaConfig = null;
        private OpcUaClient _opcUaClient = null;
        /// <summary>
        /// Maps each register address to the .NET type used when writing it; InvokeWriteCommand
        /// fills it lazily, and it is cleared when the client is disposed.
        /// </summary>
        private Dictionary<string, Type> _writeTagTypes = null;
        /// <summary>
        /// Maps each register to every tag ID that reads it, as a lookup because several tags can
        /// share one register; it is built only in subscription mode.
        /// </summary>
        private ILookup<string, long> _readAddressMap;
        /// <summary>
        /// Set once a reset has been requested, so repeated errors do not call OnFailed again;
        /// Connect clears it.
        /// </summary>
        private bool _isNeedReset;
        public override string ClassType { get => typeof(OpcUaDevice).FullName + "," + typeof(OpcUaDevice).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// Created on first read, so the device always has a config object. Assigning anything that
        /// is not an OpcUAConfig stores null, and the next read then creates a fresh default.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => _protocolUaConfig ?? (_protocolUaConfig = new OpcUAConfig()); set => _protocolUaConfig = value as OpcUAConfig; }
        [JsonIgnore]
        public OpcUAConfig OpcUaConfig { get => _protocolUaConfig; }
        [JsonIgnore]
        public OpcUaClient OpcUaClient { get => _opcUaClient; }

        public override ControlStrategy ControlType => ControlStrategy.CycleControl;


        public override void Init()
        {
            // Zero: the first error counts as not responding, which TriggerReset then acts on.
            NeedResetMaxErrCount = 0;
            _writeTagTypes = new Dictionary<string, Type>();
            InitOpcClient();
            base.Init();
        }

        private void InitOpcClient()
        {
            if (_opcUaClient == null)
            {
                _opcUaClient = new OpcUaClient();
                // The client does not reconnect by itself; the device's Connect builds a new
                // client on each call instead.
                _opcUaClient.ReconnectPeriod = 0;
                _opcUaClient.OpcStatusChange += _opcUaClient_OpcStatusChange;
            }
        }

        private void DisposeOpcClient()
        {
            if (_opcUaClient != null)
            {
                // Disconnect removes subscriptions and raises a Disconnected status while the
                // handler is still attached; the handler ignores that status.
                if (_opcUaClient.Connected)
                {
                    _opcUaClient.Disconnect();
                }
                // Detached so the discarded client no longer reaches TriggerReset.
                _opcUaClient.OpcStatusChange -= _opcUaClient_OpcStatusChange;
                _opcUaClient = null;
            }
            _readAddressMap = null;
            _writeTagTypes?.Clear();
        }

        public override void Exit()
        {
            DisposeOpcClient();
            base.Exit();
        }

        private void _opcUaClient_OpcStatusChange(object sender, OpcUaStatusEventArgs e)
        {
            // A Disconnected status also has Error set, so it is filtered out by its text; without
            // this check every intentional disconnect would trigger a reset.
            if (e.Error && e.Text != "Disconnected")
            {
                TriggerReset(e.Text);
            }
        }

        private void TriggerReset(string errorMsg)
        {
            // A quick check without the lock; the locked check below makes the decision.
            if (_isNeedReset)
            {
                return;
            }

            Logger.Error($"{DeviceGroupName}.{this.Name} {errorMsg}");

            ChannelErrorHandler();

            Logger.Info($"{DeviceGroupName}.{this.Name} Status:{DeviceStatus},IsNeetReset:{_isNeedReset}");

            // This is checked again under the lock because the status callback and the read thread
            // can both get here at once. IOCore's ChannelErrorHandler only stamps the quality (it
            // sets no NotResponding status); with NeedResetMaxErrCount 0 every error resets.
            lock (this)
            {
                if (!_isNeedReset)
                {
                    _isNeedReset = true;
                    Logger.Error($"{DeviceGroupName}.{this.Name} reset 错误");
                    // OnFailed runs only for the caller that sets the flag, so a burst of errors
                    // produces a single failure.
                    OnFailed();
                }
            }
        }

        protected override void BeforeStartScan()
        {
            // In every mode except Poll, the read-capable addresses that have a register become
            // the monitored tags.
            if (OpcUaConfig.UpdateType != UpdateType.Poll)
            {
                var readIOMap = Addresses.Values.Where(m => m.RwMode != ReadWriteMode.WriteOnly);
                // For example, tags 101 and 102 on the same register give one key with two IDs, so
                // the node is monitored once and each notification updates both tags.
                _readAddressMap = readIOMap.Where(m => !string.IsNullOrWhiteSpace(m.Register)).ToLookup(t => t.Register, t => t.TagId);
                try
                {
                    // The subscription name must match the key that Callback checks, and adding it
                    // again replaces the previous subscription.
                    _opcUaClient.AddSubscription("ZalvirioSCADA",
                    _readAddressMap.Select(readAddressMap => readAddressMap.Key).ToArray(),
                        Callback);
                }
                catch (Exception e)
                {
                    // Any failure to subscribe drops the connection through the device's own
                    // Disconnect, which also disposes the client.
                    Disconnect();
                    if (!(e is System.Threading.ThreadAbortException))
                    {
                        Logger.Error(e.Message + e.StackTrace);
                    }
                }
            }
        }

        protected override void AfterStopScan()
        {
            if (OpcUaConfig.UpdateType != UpdateType.Poll)
            {
                // Poll mode never subscribed, so there is nothing to remove.
                _opcUaClient.RemoveAllSubscription();
            }
        }

        /// <summary>
        /// Last heartbeat value seen; 0 means none has been seen yet, so the first value is only
        /// recorded.
        /// </summary>
        int lastVal = 0;
        private void Callback(string key, Opc.Ua.Client.MonitoredItem monitoredItem, Opc.Ua.Client.MonitoredItemNotificationEventArgs args)
        {
            if (key == "ZalvirioSCADA")
            {
                var o = args.NotificationValue;
                var notification = o as Opc.Ua.MonitoredItemNotification;

                if (notification != null)
                {
                    try
                    {
                        // DisplayName holds the tag string the item was created with, so it serves
                        // as the register key.
                        if (_readAddressMap.Contains(monitoredItem.DisplayName))
                        {
                            var list = _readAddressMap[monitoredItem.DisplayName].Select(t =>
                              new IOTagValueInfo()
                              {
                                  AddressId = t,
                                  QualityStamp = GetDataQuality(notification.Value.StatusCode.ToString()),
                                  TimeStamp = notification.Value.ServerTimestamp.ToLocalTime(),
                              }).ToList();
                            // Nodes whose address contains "Heart" are logged and compared with
                            // the previous value. Going from 5 to 7 is a gap of 2 and logs a
                            // warning; 5 to 6, or a drop, does not. A value that is not a boxed
                            // int makes the cast throw, and that is only logged.
                            if (monitoredItem.DisplayName.Contains("Heart"))
                            {
                                var val = notification.Value.Value;
                                Logger.Info(string.Format("#OPCUA {0} {1}收到值改变 {2} qs:{3}",
                                    this.FullName,
                                    monitoredItem.DisplayName,
                                    val,
                                    notification.Value.StatusCode
                                ));
                                try
                                {
                                    var tmpVal = (int)val;
                                    if (lastVal != 0)
                                    {
                                        if (tmpVal - lastVal > 1)
                                        {
                                            Logger.Info("#OPCUA心跳与上次值对比大于1, " + this.FullName);
                                        }
                                    }
                                    lastVal = tmpVal;
                                }
                                catch (Exception ex)
                                {
                                    Logger.WarnException(ex);
                                }
                            }

                            foreach (var po in list)
                            {
                                // For an array value the index comes from the first bracket pair,
                                // so "Arr[3]" gives element 3. With no brackets, Split yields a
                                // single part and [1] throws; the catch below logs that.
                                if (notification.Value.Value.GetType().IsArray)
                                {
                                    var index = Convert.ToInt32(monitoredItem.DisplayName.Split('[', ']')[1]);
                                    po.Value = ((IList)notification.Value.Value)[index];
                                }
                                else
                                {
                                    // A scalar value goes unchanged to every tag on the register.
                                    po.Value = notification.Value.Value;
                                }

                                UpdateIOTagValue(po);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error($"{monitoredItem.DisplayName} update error, {e.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Only the exact texts "Good" and "good" count as good; any other status text maps to
        /// BadLastValue.
        /// </summary>
        private static DataQuality GetDataQuality(string status)
        {
            if (status == "Good" || status == "good") return DataQuality.Good;
            return DataQuality.BadLastValue;  //Bad
        }

        private Type ConvertType(object typeId)
        {
            switch (typeId.GetHashCode())
            {
                case (int)Opc.Ua.BuiltInType.Boolean:
                    return typeof(bool);

                case (int)Opc.Ua.BuiltInType.SByte:
                    return typeof(sbyte);

                case (int)Opc.Ua.BuiltInType.Byte:
                    return typeof(byte);

                case (int)Opc.Ua.BuiltInType.Int16:
                    return typeof(short);

                case (int)Opc.Ua.BuiltInType.UInt16:
                    return typeof(ushort);

                case (int)Opc.Ua.BuiltInType.Int32:
                    return typeof(int);

                case (int)Opc.Ua.BuiltInType.UInt32:
                    return typeof(uint);

                case (int)Opc.Ua.BuiltInType.Int64:
                    return typeof(long);

                case (int)Opc.Ua.BuiltInType.UInt64:
                    return typeof(ulong);

                case (int)Opc.Ua.BuiltInType.Float:
                    return typeof(float);

                case (int)Opc.Ua.BuiltInType.Double:
                    return typeof(double);

                case (int)Opc.Ua.BuiltInType.String:
                    return typeof(string);

                case (int)Opc.Ua.BuiltInType.DateTime:
                    return typeof(DateTime);

                default:
                    return typeof(string);
            }
        }

        private Type ConvertTypeStr(string typeName)
        {
            // Receives the type name from ReadNoteAttributes; the lowercase cases also accept
            // C#-style names. An unlisted name such as "ByteString" falls back to string.
            switch (typeName)
            {
                case "bool":
                case "Bool":
                case "Boolean":
                    return typeof(bool);

                case "sbyte":
                case "SByte":
                    return typeof(sbyte);

                case "byte":
                case "Byte":
                    return typeof(byte);

                case "Int16":
                    return typeof(short);

                case "UInt16":
                    return typeof(ushort);

                case "Int32":
                    return typeof(int);

                case "UInt32":
                    return typeof(uint);

                case "Int64":
                    return typeof(long);

                case "UInt64":
                    return typeof(ulong);

                case "float":
                case "Float":
                    return typeof(float);

                case "double":
                case "Double":
                    return typeof(double);

                case "string":
                case "String":
                    return typeof(string);

                case "DateTime":
                    return typeof(DateTime);

                default:
                    return typeof(string);
            }
        }

        private object HandleDataValue(Opc.Ua.DataValue value)
        {
            switch (value.WrappedValue.TypeInfo.BuiltInType)
            {
                case Opc.Ua.BuiltInType.Boolean:
                    return (bool)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Double:
                    return (double)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Byte:
                    return (byte)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.SByte:
                    return (sbyte)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Float:
                    return (float)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Int32:
                    if (value.WrappedValue.TypeInfo.ValueRank == -1)//Scalar = -1,OneDimension = 1,TwoDimension = 2
                    {
                        return (int)value.WrappedValue.Value;
                    }
                    else if (value.WrappedValue.TypeInfo.ValueRank == 1)
                    {
                        var i = (int[])value.WrappedValue.Value;
                        return i[0];
                    }
                    else if (value.WrappedValue.TypeInfo.ValueRank == 2)
                    {
                        var i = (int[,])value.WrappedValue.Value;
                        return i[0, 0];
                    }
                    else
                    {
                        return (int)value.WrappedValue.Value;
                    }
                case Opc.Ua.BuiltInType.Int64:
                    return (long)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Int16:
                    return (short)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.UInt32:
                    return (uint)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.UInt64:
                    return (ulong)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.UInt16:
                    return (ushort)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Number:
                    return (decimal)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.Integer:
                    return (int)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.UInteger:
                    return (uint)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.DateTime:
                    return (DateTime)value.WrappedValue.Value;

                case Opc.Ua.BuiltInType.String:
                    return (string)value.WrappedValue.Value;

                default:
                    return (string)value.WrappedValue.Value;
            }
        }

        protected override InvokeResult Connect()
        {
            var result = new InvokeResult();
            try
            {
                // Every connect starts from a new client, which drops old subscriptions, cached
                // write types and the read lookup.
                DisposeOpcClient();
                InitOpcClient();
                _opcUaClient.UseSecurity = OpcUaConfig.UseSecurity;
                switch (OpcUaConfig.LoginMode)
                {
                    case LoginMode.Anonymous:
                        _opcUaClient.UserIdentity = new Opc.Ua.UserIdentity(new Opc.Ua.AnonymousIdentityToken());
                        break;
                    case LoginMode.Certificate:
                        // The file at CertPath is loaded with CertKey as its password; a missing
                        // or unreadable file throws into the catch below and the connect fails.
                        var x509 = new X509Certificate2(OpcUaConfig.CertPath, OpcUaConfig.CertKey,
                            X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
                        _opcUaClient.UserIdentity = new Opc.Ua.UserIdentity(x509);
                        break;
                    case LoginMode.User:
                        _opcUaClient.UserIdentity = new Opc.Ua.UserIdentity(OpcUaConfig.UserName, OpcUaConfig.Password);

                        break;
                    default:
                        break;
                }
                _opcUaClient.ConnectServer(OpcUaConfig.UAUrl);
                // ConnectServer throws on failure, so this check covers a session that was created
                // but is not connected.
                if (!_opcUaClient.Connected)
                {
                    result.IsSuccess = false;
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            // Cleared even when the connect failed, so a later error can trigger a reset again.
            _isNeedReset = false;

            return result;
        }

        protected override InvokeResult Disconnect()
        {
            var result = new InvokeResult();
            try
            {
                _opcUaClient.Disconnect();
                if (_opcUaClient.Connected)
                {
                    result.IsSuccess = false;
                }

                // After a successful disconnect the client is disposed, so the next Connect must
                // build a new one.
                DisposeOpcClient();
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            return result;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // In subscription mode no read command is built, so values come only from Callback.
            return OpcUaConfig.UpdateType == UpdateType.Poll
                ? base.CreateReadCommand(ioPackage)
                : null;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Compared with <=, unlike the read check's <: with a limit of 20, a write package
            // that holds 20 addresses still accepts another.
            return ioPackage.IoAddresses.Count <= OpcUaConfig.MaxWritePackateLength;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Write-only addresses never join a read package. Other addresses join while fewer
            // than MaxPackageLength are in it: with a limit of 100, a package of 99 accepts one
            // more and a package of 100 does not.
            if (ioAddress.RwMode == ReadWriteMode.WriteOnly)
                return false;
            return ioPackage.IoAddresses.Count < OpcUaConfig.MaxPackageLength;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return base.CreateWriteCommand(ioPackage);
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            var iResult = new InvokeResult();
            if (OpcUaConfig.UpdateType == UpdateType.Poll)
            {
                try
                {
                    // Registers are read in package order, so index i refers to the same tag in
                    // the results, in IoAddresses and in readAddresses.
                    var readAddresses = deviceCommand.IoPackage.IoAddresses.Select(readAddress => readAddress.Register).ToArray();

                    var dataValues = _opcUaClient.ReadNodes(readAddresses);
                    if (dataValues == null)
                    {
                        return iResult;
                    }

                    var readValues = new List<IOTagValueInfo>();
                    var arrIndexs = new List<string>();
                    var tid = new List<long>();

                    for (var i = 0; i < dataValues.Count; i++)
                    {
                        try
                        {
                            var dataValue = dataValues[i];
                            // A null value on a bracketed address is queued for a second read
                            // through ReadNodesNoArray, which reads the node before '[' and picks
                            // the element. Any other null is reported with its status.
                            if (dataValue != null && dataValue.Value == null)
                            {
                                if (readAddresses[i].Contains("["))
                                {
                                    arrIndexs.Add(readAddresses[i]);
                                    tid.Add(deviceCommand.IoPackage.IoAddresses[i].TagId);
                                }
                                else
                                {
                                    var val2 = new IOTagValueInfo()
                                    {
                                        AddressId = deviceCommand.IoPackage.IoAddresses[i].TagId,
                                        QualityStamp = GetDataQuality(dataValue.StatusCode.ToString()),
                                        TimeStamp = dataValue.ServerTimestamp.ToLocalTime()
                                    };
                                    val2.Value = dataValue.Value;
                                    readValues.Add(val2);
                                }
                                continue;
                            }

                            var val = new IOTagValueInfo()
                            {
                                AddressId = deviceCommand.IoPackage.IoAddresses[i].TagId,
                                QualityStamp = GetDataQuality(dataValue.StatusCode.ToString()),
                                TimeStamp = dataValue.ServerTimestamp.ToLocalTime()
                            };
                            // If dataValue itself is null, this line throws, and the per-tag catch
                            // logs the error and skips that tag.
                            var ir = dataValue.Value.GetType().IsArray;
                            // A bracketed address that returned a scalar is also queued for the
                            // array re-read. Its tag ID goes into tid at the same position as its
                            // address in arrIndexs.
                            if (readAddresses[i].Contains("[") && !ir)
                            {
                                arrIndexs.Add(readAddresses[i]);
                                tid.Add(deviceCommand.IoPackage.IoAddresses[i].TagId);
                                continue;
                            }
                            if (dataValue != null && dataValue.Value != null && ir)
                            {
                                int index = 0;
                                try
                                {
                                    // The index is the text before the last ']': "Arr[3]" splits
                                    // into "Arr", "3" and "", and dys[Length-2] is "3". Leading
                                    // zeros are stripped ("007" becomes "7") while "0" itself is
                                    // kept. An unparsable index is swallowed and leaves element 0.
                                    var dys = deviceCommand.IoPackage.IoAddresses[i].Register.Split('[', ']');
                                    //j是否取第二个 可以兼容  [xxx]
                                    string dy = dys[dys.Length - 2].Trim();
                                    if (dy != "0")
                                    {
                                        while (dy.StartsWith("0"))
                                        {
                                            dy = dy.Substring(1);
                                        }
                                    }
                                    index = Convert.ToInt32(dy);
                                }
                                catch { }
                                // An index past the end of the array throws here, and the per-tag
                                // catch skips the tag.
                                val.Value = (dataValue.Value as IList)[index];
                            }
                            else
                            {
                                val.Value = dataValue?.Value;
                            }
                            readValues.Add(val);
                        }
                        catch (Exception e)
                        {
                            Logger.Warn($"{this.FullName} read fail:{e}");
                        }
                    }

                    if (arrIndexs.Count > 0)
                    {
                        // arrVals comes back in arrIndexs order, so tid[i] gives the tag for each
                        // value.
                        var arrVals = _opcUaClient.ReadNodesNoArray(arrIndexs.ToArray());
                        for (var i = 0; i < arrVals.Count; i++)
                        {
                            try
                            {
                                var dataValue = arrVals[i];
                                var val = new IOTagValueInfo()
                                {
                                    AddressId = tid[i],
                                    QualityStamp = GetDataQuality(dataValue.StatusCode.ToString()),
                                    TimeStamp = dataValue.ServerTimestamp.ToLocalTime()
                                };
                                val.Value = dataValue?.Value;
                                readValues.Add(val);
                            }
                            catch { }

                        }
                    }

                    // Direct values and re-read array elements are published together in one
                    // update.
                    UpdateIOTagValue(readValues.ToArray());
                }
                catch (Exception ex)
                {
                    Logger.Warn($"{this.FullName} 读取点位报错 {ex.Message}");
                    iResult.IsSuccess = false;
                    iResult.Message = ex.Message;
                    // A failed poll, such as one made while not connected, marks the device for
                    // reset; the early return skips UpdateInvokeCommandResult.
                    TriggerReset(ex.Message);
                    return iResult;
                }
            }
            // Also reached in subscription mode, where nothing was read.
            UpdateInvokeCommandResult(deviceCommand, iResult);
            return iResult;
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            var result = new InvokeResult();
            var list = deviceCommand.CommandInfo.Content as IOPackage;
            // Content that is not an IOPackage returns a fresh result without sending anything or
            // updating the command result.
            if (list is null)
            {
                return result;
            }
            var value = new Dictionary<string, object>();
            foreach (var package in list.IoAddresses)
            {
                // The node's Value type is read once per register and cached for later writes.
                if (!_writeTagTypes.ContainsKey(package.Register))
                {
                    var typestr = _opcUaClient.ReadNoteAttributes(package.Register).First(m => m.Name == "Value").Type.ToString();
                    if (string.IsNullOrEmpty(typestr))
                    {
                        _writeTagTypes.Add(package.Register, IOAddress.ConvertToType(package.DataType));
                    }
                    else
                    {
                        // A type text containing "bad" is a status-code name from a failed read,
                        // so the address's configured DataType is used instead; otherwise the
                        // server's type name decides.
                        var type = typestr.ToString().ToLower().Contains("bad") ? IOAddress.ConvertToType(package.DataType) : ConvertTypeStr(typestr);
                        _writeTagTypes.Add(package.Register, type);
                    }
                }
                if (_writeTagTypes.ContainsKey(package.Register))
                {
                    object v1 = GetWriteValue(package, _writeTagTypes[package.Register]);
                    // String values are re-encoded according to StringFormat before they are
                    // queued.
                    object v2 = v1 is string ? EncodingConverter(v1 as string) : v1;
                    value.Add(package.Register, v2);
                }
            }
            try
            {
                // A Dictionary's Keys and Values enumerate in matching order, so each value stays
                // paired with its register.
                var success = _opcUaClient.WriteNodes(value.Keys.ToArray(), value.Values.ToArray());
                result.IsSuccess = success;
            }
            catch (Exception e)
            {
                Logger.Warn($"{this.FullName} 下发点位报错 {e.Message}");
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            UpdateInvokeCommandResult(deviceCommand, result);

            return result;
        }

        private object GetWriteValue(IOAddress address, Type type)
        {
            address.GetWriteValue<object>(out object value);
            // The raw write value is converted to the node's type; if the conversion fails its
            // text is sent, so "abc" for an int node goes out as the string "abc".
            try
            {
                if (type != null)
                {
                    return Convert.ChangeType(value, type);
                }
                else
                    return Convert.ToInt64(value);
            }
            catch
            {
                return value.ToString();
            }
        }

        private string EncodingConverter(string srcValue)
        {
            string result;
            switch (OpcUaConfig.StringFormat)
            {
                case StringFormat.ASCII:
                    // The text goes through the target encoding and back, so it keeps what that
                    // encoding can hold; a character it cannot hold becomes '?'.
                    result = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(srcValue));
                    break;
                case StringFormat.GB2312:
                    // gb2312 is a code page encoding, which .NET serves only once its provider
                    // is registered.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    result = Encoding.GetEncoding("gb2312").GetString(Encoding.GetEncoding("gb2312").GetBytes(srcValue));
                    break;
                case StringFormat.Unicode:
                    result = Encoding.Unicode.GetString(Encoding.Unicode.GetBytes(srcValue));
                    break;
                // UTF8 and any other format not listed here return the text unchanged.
                default:
                    result = srcValue;
                    break;
            }
            return result;
        }

        public override object Call(string objectId, string methodId, List<ValueData> args)
        {
            var p = new List<object>();
            foreach (var value in args)
            {
                // Each argument is converted to its declared DataType before the call, and an
                // unconvertible value throws to the caller.
                p.Add(Convert.ChangeType(value.Value, IOAddress.ConvertToType(value.DataType)));
            }
            return _opcUaClient.Call(objectId, methodId, p.ToArray());
        }

        public override object CustomCall(string objectId, string methodId, params object[] args)
        {
            // Arguments go to the server as given, without the type conversion that Call performs.
            return _opcUaClient.Call(objectId, methodId, args);
        }
    }
}
