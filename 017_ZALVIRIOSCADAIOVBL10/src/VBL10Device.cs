/*
 * Polls a VBL10 vibration sensor over Modbus RTU on a serial port and publishes the results as tag
 * values. Start builds the serial channel and ModbusRtu, listens on HR10000, and starts a status
 * timer and a waveform timer whose periods come from the config in minutes. On connect, the sensor
 * ID is read from IR2 and IR3. Status ticks read IR16~31 into SinglePoint JSON. Waveform ticks
 * start an acquisition through HR10000, then read 1600 registers per axis into ShakePoint JSON.
 * Every value reaches its tag through UpdateTagValue, which resolves register names with the
 * lookup built in Start.
 */
using SCADA;
using SCADA.Drive.Modbus;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace ZALVIRIO.SCADA.IO.VBL10
{
	public class VBL10Device : RealDevice
	{
		private bool _isWork;
		/// <summary>
		/// Maps a register name to every tag id bound to it. It stays null until Start builds it,
		/// so UpdateTagValue can only work after Start.
		/// </summary>
		private ILookup<string, long> tagAddress;

		public override string ClassType
		{
			get => typeof(VBL10Device).FullName + "," + typeof(VBL10Device).Assembly.ManifestModule.Name;
			set
			{

			}
		}

		/// <summary>
		/// A hex string made from IR2 and IR3 when a connection succeeds. It prefixes log lines and
		/// is the key in the published JSON, and it stays null until that read succeeds.
		/// </summary>
		string deviceId;
		/// <summary>
		/// 协议配置的属性
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		internal VBL10Config VBL10Config { get; private set; }


		/// <summary>
		/// Each tag's Register equals its name, and these strings are the exact keys passed to
		/// UpdateTagValue below, so renaming one here means changing the matching call too.
		/// </summary>
		public override void CreateDefaultAddresses()
		{
			IoTags.Add(new StringIOTag()
			{
				Name = "设备ID",
				IsReadOnly = true,
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "设备ID", Register = "设备ID", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});

			IoTags.Add(new StringIOTag()
			{
				Name = "连接状态",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "连接状态", Register = "连接状态", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});

			IoTags.Add(new StringIOTag()
			{
				Name = "最后一次震动采集时间",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "最后一次震动采集时间", Register = "最后一次震动采集时间", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});

			IoTags.Add(new BoolIOTag()
			{
				Name = "最后一次震动采集结果",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "最后一次震动采集结果", Register = "最后一次震动采集结果", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});

			IoTags.Add(new StringIOTag()
			{
				Name = "下一次震动采集时间",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "下一次震动采集时间", Register = "下一次震动采集时间", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});

			IoTags.Add(new StringIOTag()
			{
				Name = "波形数据",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "波形数据", Register = "波形数据", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});


			IoTags.Add(new StringIOTag()
			{
				Name = "状态数据",
				ReadWriteMode = Common.Helper.ReadWriteMode.ReadOnly,
				TagType = Common.TagType.IO,
				Address = new IOAddress { RegNo = "状态数据", Register = "状态数据", RwMode = Common.Helper.ReadWriteMode.ReadOnly }
			});
		}

		public override ProtocolConfig ProtocolConfig
		{
			get
			{
				return VBL10Config;
			}
			set
			{
				// The `as` cast leaves VBL10Config null when the value is any other ProtocolConfig
				// type.
				VBL10Config = (value) as VBL10Config;
			}
		}
		public override int MaxWritePackageLength => 0;

		protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
		{
			return true;
		}

		public override ControlStrategy ControlType => ControlStrategy.定时采集;

		public override void Init()
		{
			base.Init();
		}

		protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
		{
			return null;
		}

		protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
		{
			return false;
		}
		protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
		{
			return null;
		}

		ModbusRtu modbusRtu { get; set; }
		public override void Start()
		{
			_isWork = true;
			// The lookup is built before the timers start so that their handlers can resolve tag
			// ids.
			tagAddress = Addresses.Values.ToLookup(t => t.Register, t => t.TagId);
			SerialConfig serialConfig = new SerialConfig();
			serialConfig.ComPort = VBL10Config.ComPort;
			// A 5000 ms RespondTimeOut is used both for waiting on replies and for the channel's
			// stale-buffer check.
			MELLARIASerialComm serialPort = new MELLARIASerialComm(serialConfig, this) { RespondTimeOut = 5000, Owner = IOController };
			modbusRtu = new ModbusRtu(serialPort,VBL10Config.DeviceNo);
			modbusRtu.PriorityMulWrite = false;
			modbusRtu.ConnectStateChanged += ModbusRtu_ConnectStateChanged;
			modbusRtu.BeginListen("HR10000", 1000);
			modbusRtu.RegValueChanged += ModbusRtu_RegValueChanged;

			// Minutes are converted to milliseconds: the default 30 gives 1,800,000 ms, and the
			// default status rate of 3 gives 180,000 ms.
			waveTimer = new System.Timers.Timer(VBL10Config.WaveScanRate * 60 * 1000);
			statusTimer = new System.Timers.Timer(VBL10Config.StatusScanRate * 60 * 1000);
			waveTimer.Start();
			statusTimer.Start();
			waveTimer.Elapsed += WaveTimer_Elapsed;
			statusTimer.Elapsed += StatusTimer_Elapsed;

			base.Start();
		}

		private void StatusTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				var p = GetPoint();
				if (p != null)
				{
					Logger.Info(deviceId + ":状态获取成功");
					var valus = JsonHelper.JsonSerialize(new List<SinglePoint> { p });
					// Wraps the one-element JSON array in an object keyed by deviceId.
					var val = "{\"" + deviceId + "\":" + valus + "}";
					UpdateTagValue("状态数据", val);
				}
				else
				{
					Logger.Info(deviceId + ":状态数据获取失败");
				}
			}
			catch (Exception ex)
			{

			}
		}

		private void WaveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				// Writing 1 to HR10000 asks the sensor to start an acquisition. After a 2 s wait,
				// a read value of 2 means it is complete; any other value falls through to the log
				// below and waits for the next tick.
				if ((bool)modbusRtu.WriteReg("HR10000", new int[] { 1 }))
				{
					Thread.Sleep(2000);
					Logger.Info(deviceId + ":采集状态设定成功");

					var status = modbusRtu.ReadReg("HR10000");
					if (status == 2)
					{
						Logger.Info(deviceId + ":采集已完整,这在读取数据");
						UpdateTagValue("最后一次震动采集时间", DateTime.Now);
						// The next acquisition time shown is now plus WaveScanRate minutes,
						// matching the timer period.
						UpdateTagValue("下一次震动采集时间", DateTime.Now.AddMinutes(VBL10Config.WaveScanRate));
						// Each range, such as 10001 to 11600, spans 1600 registers, which is the
						// count required below. A null result also fails the check, because
						// null?.Count compares unequal to 1600.
						var dataX = modbusRtu.ReadMulReg("IR10001~11600");
						var dataY = modbusRtu.ReadMulReg("IR20001~21600");
						var dataZ = modbusRtu.ReadMulReg("IR30001~31600");

						ShakePoint shakePoint = new ShakePoint();
						if (dataX?.Count != 1600)
						{
							UpdateTagValue("最后一次震动采集结果", false);
							Logger.Error("X轴震动数据获取失败");
							return;
						}
						if (dataY?.Count != 1600)
						{
							UpdateTagValue("最后一次震动采集结果", false);
							Logger.Error("Y轴震动数据获取失败");
							return;
						}
						if (dataZ?.Count != 1600)
						{
							UpdateTagValue("最后一次震动采集结果", false);
							Logger.Error("Z轴震动数据获取失败");
							return;
						}
						UpdateTagValue("最后一次震动采集结果", true);
						// Raw register values are scaled by 1/100, so 1234 becomes 12.34.
						shakePoint.values.accXs = string.Join(",", dataX.Values.Select(t => t.Value.Value / 100.00));
						shakePoint.values.accYs = string.Join(",", dataY.Values.Select(t => t.Value.Value / 100.00));
						shakePoint.values.accZs = string.Join(",", dataZ.Values.Select(t => t.Value.Value / 100.00));

						var valus = JsonHelper.JsonSerialize(new List<ShakePoint>() { shakePoint });
						var val = "{\"" + deviceId + "\":" + valus + "}";
						UpdateTagValue("波形数据", val);
						return;
					}
				}
				Logger.Info("设定传感器采集状态时发生错误,等待下一次采集");
			}
			catch
			{

			}
		}

		private void ModbusRtu_RegValueChanged(object sender, global::SCADA.Drive.RegValueChangedEventArgs e)
		{
		}

		private void ModbusRtu_ConnectStateChanged(object sender, ConnectStateChangedEventArgs e)
		{
			if (e.ConnectState == global::SCADA.Comm.ConnectStates.Connected)
			{
				try
				{
					// IR2 and IR3 are each formatted as four hex digits and concatenated; for
					// example 0x12AB and 0x0003 give "12AB0003". A failed read lands in the catch
					// block, is logged, and leaves the ID tag unchanged.
					var hardWS = modbusRtu?.ReadNReg("IR0~3");
					deviceId = hardWS["IR2"].Value.Value.ToString("X4") + hardWS["IR3"].Value.Value.ToString("X4");
					ZALVIRIO.SCADA.Common.Log.Logger.Info("硬件版本:" + hardWS["IR0"].BCDCode + ",软件版本:" + hardWS["IR1"].BCDCode + ",传感器ID:" + deviceId);
					UpdateTagValue("设备ID", deviceId);
				}
				catch (Exception)
				{
					Logger.Error("设备ID获取失败");
				}
			}
			// The connection tag is written as a bool on every state change, including after a
			// failed ID read.
			UpdateTagValue("连接状态", e.ConnectState == global::SCADA.Comm.ConnectStates.Connected);
		}

		/// <summary>
		/// 停止设备的时候应该断开连接，清理内存数据
		/// </summary>
		public override void Stop()
		{
			// Stop assumes Start has run, because the timers and modbusRtu are created there.
			waveTimer.Dispose();
			statusTimer.Dispose();
			modbusRtu.Dispose();
			base.Stop();
		}

		protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
		{
			return null;
		}

		protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
		{
			return null;
		}
		private SinglePoint GetPoint()
		{
			// IR16~31 is 16 registers and all must arrive. Only IR19 to IR28 are used:
			// acceleration and speed are divided by 100, while shift and temperature are taken
			// unscaled.
			var rawData = modbusRtu.ReadMulReg("IR16~31");
			if (rawData?.Count == 16)
			{
				return new SinglePoint()
				{
					values =
					{
						acc_peak_x=rawData["IR19"].Value.Value/100.00,
						acc_peak_y=rawData["IR20"].Value.Value/100.00,
						acc_peak_z=rawData["IR21"].Value.Value/100.00,

						speed_rms_x=rawData["IR22"].Value.Value/100.00,
						speed_rms_y=rawData["IR23"].Value.Value/100.00,
						speed_rms_z=rawData["IR24"].Value.Value/100.00,

						shift_pp_x=rawData["IR25"].Value.Value,
						shift_pp_y=rawData["IR26"].Value.Value,
						shift_pp_z=rawData["IR27"].Value.Value,

						temperature=rawData["IR28"].Value.Value,
					}
				};
			}
			return null;
		}
		private void UpdateTagValue(string regNo, object value)
		{
			List<IOTagValueInfo> ts = new List<IOTagValueInfo>();
			// An ILookup returns an empty sequence for an unknown key, so a register name with no
			// bound tag produces an empty update instead of an error.
			foreach (var tagId in tagAddress[regNo])
			{
				ts.Add(new IOTagValueInfo(tagId, value));
			}
			UpdateIOTagValue(ts.ToArray());
		}

		private System.Timers.Timer waveTimer;
		private System.Timers.Timer statusTimer;
	}
}
