using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.JTMCE
{
	public class JTMCEDeviceSetting : ProtocolConfig
	{
		public override string ClassType
		{
			// Always derived from this type and its module name. Assigned values are discarded.
			get { return typeof(JTMCEDeviceSetting).FullName + "," + typeof(JTMCEDeviceSetting).Assembly.ManifestModule.Name; }
			// The empty setter lets ClassType be assigned, for example during deserialization,
			// without effect.
			set { }
		}

		/// <summary>
		/// 日志文件夹
		/// </summary>
		public string FloderPath { get; set; }

		/// <summary>
		/// 设备状态文件夹
		/// </summary>
		public string EquStatusFloderPath { get; set; }

		/// <summary>
		/// 文件处理备份文件夹
		/// </summary>
		public string FloderPath_Bak { get; set; }

		/// <summary>
		/// 日志文件保存天数
		/// </summary>
		public int LogSaveDays { get; set; }

		/// <summary>
		/// 是否读取近一日数据
		/// </summary>
		public bool GetLastOneDay { get; set; }

		/// <summary>
		///采集频率单位毫秒
		/// </summary>
		public int ScanRate { get; set; } = 2000;
	}
}
