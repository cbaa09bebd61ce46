/*
 * Extends a file-analysis device with a fixed set of internal status tags and a stop/start output
 * on a remote IO channel. CreateDefaultAddresses defines the tags, and Start, a once-per-second
 * polling thread and UpdateMesId find them by RegNo and push values through UpdateIOTagValue.
 * Start creates the remote controller only when the SMTConfig enables remote IO. The polling
 * thread, GetConntrolState and MesControlDevice all use that controller, and Stop ends the loop
 * and disposes it. IsReverse flips the channel meaning for both the commands and the status text.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IO.DeviceIOControl;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IO.SMT
{
    public abstract class SMTDevice : FileAnalysisDevice, ISMTDevice
    {
        private string _mesDeviceId;
        /// <summary>
        /// Loop flag for the polling thread; Stop clears it, and the thread exits after its current
        /// one-second sleep.
        /// </summary>
        private bool isWorking;

        /// <summary>
        ///     拾取坐标数据
        /// </summary>
        public SMTPickUpInfo SMTData { get; set; }

        public FileConfig MesFileServer { get; set; }

        /// <summary>
        ///     MESID\唯一编码
        /// </summary>
        public string MesDeviceId
        {
            get => _mesDeviceId;
            // Only a changed value republishes the MES ID tag; assigning the same string again
            // does nothing.
            set
            {
                if (_mesDeviceId != value)
                {
                    _mesDeviceId = value;
                    //需要传递到MES
                    UpdateMesId();
                }
            }
        }

        protected IIOControl DevcieController { get; set; }

        [JsonIgnore]
        internal SMTConfig SMTConfig => (SMTConfig) ProtocolConfig;

        /// <summary>
        /// Adds seven read-only internal tags in the SMT register; other members look them up by
        /// RegNo, so any RegNo changed here must also change in those lookups.
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            //基础数据
            IoTags.Add(new DynamicIOTag
            {
                Name = "生产过程数据",
                IsReadOnly = true,
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "生产过程数据", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            //设备有没有启动，是否正常
            IoTags.Add(new StringIOTag
            {
                Name = "设备状态",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "设备状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            // Name and RegNo differ for this tag; CheckRemoteSate finds it by the RegNo 'IO模块状态'.
            IoTags.Add(new StringIOTag
            {
                Name = "IO模块连接状态",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "IO模块状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            //是否启用控制
            IoTags.Add(new BoolIOTag
            {
                Name = "停线功能启用状态",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "停线功能启用状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            //远程IO控制器状态
            IoTags.Add(new StringIOTag
            {
                Name = "停线控制状态",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "停线控制状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            IoTags.Add(new StringIOTag
            {
                Name = "IO输出状态",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "IO输出状态", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
            IoTags.Add(new StringIOTag
            {
                Name = "MES设备ID",
                ReadWriteMode = ReadWriteMode.ReadOnly,
                TagType = TagType.InternalTag,
                Address = new IOAddress {RegNo = "MES设备ID", Register = "SMT", RwMode = ReadWriteMode.ReadOnly}
            });
        }


        /// <summary>
        /// With IsReverse off, stop sets the channel and start resets it; with IsReverse on, the
        /// two swap. Returns the controller's own result, or a failed result with a message when
        /// remote IO is disabled or no controller exists yet. SMTConfig is read before the enable
        /// check, so ProtocolConfig must already be an SMTConfig.
        /// </summary>
        private InvokeResult MesControlDevice(bool stop)
        {
            var config = SMTConfig.RemoteIOConfig;
            var result = new InvokeResult {IsSuccess = false, ErrorCode = ErrorCode.Success};
            if (IsRemoteIOEnable)
            {
                if (DevcieController == null)
                {
                    result.IsSuccess = false;
                    result.Message = "控制器没有初始化";
                    return result;
                }

                //是否反转
                if (!config.IsReverse)
                {
                    if (stop) return DevcieController.Set(config.IOChannel);
                    return DevcieController.Reset(config.IOChannel);
                }

                if (stop) return DevcieController.Reset(config.IOChannel);

                return DevcieController.Set(config.IOChannel);
            }

            result.IsSuccess = false;
            result.Message = "设备没有启用控制功能";
            return result;
        }

        /// <summary>
        /// Returns true for every call, including a null file name, and does nothing else.
        /// </summary>
        protected override bool LogProcessed(string fileName = null)
        {
            return true;
        }

        /// <summary>
        /// Runs once a second on the polling thread and writes the connection state, the
        /// GetConntrolState text and the controller's output info to three tags in one update.
        /// </summary>
        private void CheckRemoteSate()
        {
            if (IsRemoteIOEnable)
            {
                //check state.
                var useRemoteAddress =
                    Addresses.Values.Where(t => t.RegNo == "IO模块状态")
                        .FirstOrDefault();

                //控制器是否停机
                var controlAddress =
                    Addresses.Values.Where(t => t.RegNo == "停线控制状态")
                        .FirstOrDefault();

                var controlState =
                    Addresses.Values.Where(t => t.RegNo == "IO输出状态")
                        .FirstOrDefault();

                // Assumes all three tags exist; the controller is read once because Stop nulls
                // the controller while the thread may still be inside one iteration.
                var controller = DevcieController;
                if (controller == null) return;
                var tagvalues = new[]
                {
                    new IOTagValueInfo(useRemoteAddress.TagId, controller.ConnectState),
                    new IOTagValueInfo(controlAddress.TagId, GetConntrolState()),
                    new IOTagValueInfo(controlState.TagId, controller.OutPutInfo)
                };

                UpdateIOTagValue(tagvalues);
            }
        }

        /// <summary>
        /// 获取远程控制状态
        /// </summary>
        /// <returns></returns>
        public virtual string GetConntrolState()
        {
            // Mirrors MesControlDevice. With IsReverse off, a channel value of 0 gives '运行' and
            // any other value gives '停机'. With IsReverse on, only 1 gives '运行'. A null value, from
            // a missing controller or a null read, gives the failure text.
            if (IsRemoteIOEnable)
            {
                var state = DevcieController?.GetChannelValue(SMTConfig.RemoteIOConfig.IOChannel);
                if (state != null)
                {
                    //取反后
                    if (SMTConfig.RemoteIOConfig.IsReverse)
                        return state == 1 ? "运行" : "停机";

                    return state == 0 ? "运行" : "停机";
                }

                return "状态获取失败";
            }

            return "停机控制功能没有启用";
        }

        /// <summary>
        ///     停机
        /// </summary>
        public virtual InvokeResult StopSMTDevice()
        {
            return MesControlDevice(true);
        }


        public virtual InvokeResult StartSMTDevice()
        {
            return MesControlDevice(false);
        }

        public virtual object GetCurrentData()
        {
            return null;
        }

        public virtual object GetDeviceStatus()
        {
            return null;
        }

        /// <summary>
        /// Because of the type test, a null or non-SMT ProtocolConfig counts as disabled.
        /// MesControlDevice, GetConntrolState, CheckRemoteSate and Start check this before using
        /// the controller.
        /// </summary>
        public bool IsRemoteIOEnable
        {
            get
            {
                if (ProtocolConfig is SMTConfig config)
                    return config.RemoteIOConfig.IsEnable;
                return false;
            }
        }

        public override void Start()
        {
            base.Start();
            // Set before the thread exists, so the thread's first loop test sees true.
            isWorking = true;

            // A controller left from an earlier Start prevents a second controller and a second
            // polling thread; Stop nulls it, so the next Start builds both again.
            if (IsRemoteIOEnable && DevcieController == null)
            {
                DevcieController = new RemoteIO(SMTConfig.RemoteIOConfig.IpAddress);

                // A foreground thread by default; it loops until Stop clears isWorking.
                var thread = new System.Threading.Thread(() =>
                {
                    while (isWorking)
                    {
                        CheckRemoteSate();
                        System.Threading.Thread.Sleep(1000);
                    }
                });

                thread.Start();
            }

            // The enable flag is published once here and is not polled afterwards.
            var address =
                Addresses.Values.Where(t => t.RegNo == "停线功能启用状态")
                    .FirstOrDefault();

            if (address != null)
            {
                var tagvalues = new[]
                {
                    new IOTagValueInfo(address.TagId, IsRemoteIOEnable)
                };

                UpdateIOTagValue(tagvalues);
            }

            // Publishes the MES ID again, because the setter skips publishing while DeviceStatus
            // is None.
            UpdateMesId();
        }

        public override void Stop()
        {
            // The loop flag is cleared first, then the controller is disposed and dropped, and
            // only then does the base device stop.
            isWorking = false;
            DevcieController?.Dispose();
            DevcieController = null;
            base.Stop();
        }

        public virtual Stream GetTemplate()
        {
            return null;
        }

        private void UpdateMesId()
        {
            // Skipped while DeviceStatus is None; any exception from the lookup or the tag update
            // is swallowed.
            if (DeviceStatus != DeviceStatus.None)
                try
                {
                    var address =
                        Addresses.Values.Where(t => t.RegNo == "MES设备ID")
                            .FirstOrDefault();

                    if (address != null)
                    {
                        var tagvalues = new[]
                        {
                            new IOTagValueInfo(address.TagId, MesDeviceId)
                        };

                        UpdateIOTagValue(tagvalues);
                    }
                }
                catch (Exception)
                {
                }
        }
    }

    internal class UpdateIOTagValue
    {
        private readonly IOTagValueInfo iOTagValueInfo;

        public UpdateIOTagValue(IOTagValueInfo iOTagValueInfo)
        {
            this.iOTagValueInfo = iOTagValueInfo;
        }
    }
}
