/*
 * Holds the protocol settings for one VBL10 sensor: serial port, Modbus device number, IoT server,
 * and two scan periods in minutes that VBL10Device.Start converts into timer intervals. ClassType
 * reports the type name plus its assembly module name and ignores assignments.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.VBL10
{
	public class VBL10Config : ProtocolConfig
	{
		public override string ClassType
		{
			get => typeof(VBL10Config).FullName + "," + typeof(VBL10Config).Assembly.ManifestModule.Name;
			set
			{

			}
		}
		/// <summary>
		/// 设备编号
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
		public int DeviceNo { get; set; } = 1;
		/// <summary>
		/// 串口号
		/// </summary>
		public string ComPort { get; set; }
		/// <summary>
		/// 状态扫描间隔，单位分钟
		/// </summary>
		public int StatusScanRate { get; set; } = 3;
		/// <summary>
		/// 波形扫描间隔，单位分钟
		/// </summary>
		public int WaveScanRate { get; set; } = 30;
		public override List<IOAddress> CalcIOAddress(IOAddress ioAddress, int count)
		{
			return base.CalcIOAddress(ioAddress, count);
		}
		/// <summary>
		/// IOT服务端地址
		/// </summary>
		public string IOTServer { get; set; }
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(ComPort);
			// Builds a summary such as "COM3;1;3;30". A device number of 0 or less is left out,
			// giving "COM3;3;30".
			if (DeviceNo > 0)
			{
				sb.Append(";" + DeviceNo.ToString());
			}
			sb.Append(";" + StatusScanRate);
			sb.Append(";" + WaveScanRate);
			return sb.ToString();
		}
	}
}
