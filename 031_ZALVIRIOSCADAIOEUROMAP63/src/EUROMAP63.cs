/*
 * Defines the request kinds, the job kinds and a record of the files that one job uses, for the
 * EUROMAP 63 device code in the next file.
 */
namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
	enum Eu63RequestType
	{
		/// <summary>
		/// 连接
		/// </summary>
		CONNECT = 1,
		/// <summary>
		/// 执行
		/// </summary>
		EXECUTE = 2
	}
	enum JobType
	{
		JOB = 1,
		REPORT = 2,
		EVENT = 3,
		ABORT = 4,
		UPLOAD = 5,
		DOWNLOAD = 6,
		GETINFO = 7,
		GETID = 8,
		SET = 9
	}

	class JobFileInfo
	{
		public JobType JobType { get; set; }
		public string LogFile { get; set; }
		public string DataFile { get; set; }
		public string JobFile { get; set; }
		public string ShareFolder { get; set; }
	}
}
