/*
 * Holds the folder paths and timing values that the AOISTK device reads after Init casts its
 * ProtocolConfig to this type. ScanRate is the pause in milliseconds between report scans.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.AOISTK
{
    public class AOISTKDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                // The value is the type's full name, a comma and the assembly's module file name;
                // the setter ignores assigned values.
                return typeof(AOISTKDeviceSetting).FullName + "," + typeof(AOISTKDeviceSetting).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

		public string FTPPath     
		{ 
			get; 
			set; 
		}

		public string FloderPath { get; set; }
		public string FloderPath_Bak { get; set; }


		/// <summary>
		/// 默认日志批量存储间隔时间--30天
		/// </summary>
		public int LogSaveDays
        {
            get; set;
        } = 30;

        /// <summary>
        /// 扫描频率
        /// </summary>
        public int ScanRate
        {
            get; set;
        } = 2000;

		public string PictureFloderPath
		{

			get; set;
		}
		public string PictureLocalPath
		{

			get; set;
		}
	}
}
