/*
 * Reads a machine's fixed-width .mce log files and its .sta status files from configured folders,
 * and publishes their fields as IO tag values. Init takes the JTMCEDeviceSetting from
 * ProtocolConfig. Start then launches two background threads: one reads logs (every file, or only
 * yesterday's, depending on GetLastOneDay), and one reads status files. Both threads repeat every
 * ScanRate milliseconds until Stop sets _isStop or RunId stops matching the value captured at
 * launch. The log reader stores its progress in the current-file and current-row tags, which
 * Analysis_New updates after each line, and picks up from them on the next pass. ColumnEntity
 * lists the tags, and its Description strings are the keys looked up here.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.JTMCE.Model;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.JTMCE
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
	public class JTMCEDevice : VirtualDevice<JTMCEDevice>
	{
		/// <summary>
		/// Set in Init, and read by every worker thread for folder paths, the reading mode and the
		/// scan interval.
		/// </summary>
		JTMCEDeviceSetting JTMCEDeviceSetting { get; set; }

		/// <summary>
		/// Cleared only when Init finds no usable configuration; Start checks it before launching
		/// any thread.
		/// </summary>
		bool isValid = true;

		public override void CreateDefaultAddresses()
		{
			//这个是根据自己的协议，创造一批通用的Address对象
			this.IoTags.Add<ColumnEntity>(string.Empty);
		}
		/// <summary>
		/// Shared with the worker threads; Stop sets it, and each thread checks it at the top of
		/// its loop.
		/// </summary>
		bool _isStop;
		public override void Init()
		{
			base.Init();
			if (Enable)
			{
				// The cast uses as, so a configuration of any other type also becomes null and
				// takes the error branch below.
				JTMCEDeviceSetting = ProtocolConfig as JTMCEDeviceSetting;
				if (JTMCEDeviceSetting == null)
				{
					isValid = false;
					Logger.Error("未找到协议配置JTMCEDeviceSetting");
					return;
				}
				// Default tags are created only in Designer mode. In other modes they are
				// expected to come from configuration.
				if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
				{
					this.CreateDefaultAddresses();
				}
			}
		}

		public override void Start()
		{
			try
			{
				base.Start();
				if (isValid)
				{
					_isStop = false; 
					// Picks exactly one log-reading mode; the status-file thread is started in
					// both cases.
					if (!JTMCEDeviceSetting.GetLastOneDay)
					{
						FileHandler_New();
					}
					else
					{
						//查询最近一天数据
						FileHandler_GetLastOneDay();
					}
					//查询设备状态
					CheckEquStatus();

					Logger.Info("设备【" + Name + "】【" + base.Description + "】启动成功");
				}
			}
			catch (Exception ex)
			{
				// Startup exceptions are logged here and not rethrown, so a failed start leaves
				// the device without its reader threads.
				Logger.Error($"{Name},{ex}");
			}
		}

		/// <summary>
		/// 检查所有文件，从最老文件扫起
		/// </summary>
		private void FileHandler_New()
		{
			// Captured once so this thread can tell when RunId changes after a later start; it
			// then ends instead of running beside a newer thread.
			var runId = RunId;
			Thread fileHandlerThread = new Thread(() =>
			{
				if (!Directory.Exists(JTMCEDeviceSetting.FloderPath))
				{
					Logger.Error("未找到文件夹路径：" + JTMCEDeviceSetting.FloderPath + ",请检查(" + Name + ")日志路径是否正确！！！");
				}

				// Each pass rereads the folder, so files that appear while running are picked up
				// on a later pass.
				while (!_isStop && runId == RunId)
				{
					try
					{
						if (Directory.Exists(JTMCEDeviceSetting.FloderPath))
						{
							#region 先锁定最新文件名
							// The null-conditional reads give null when a tag is missing or has no
							// value yet, and the code below treats that as no saved progress.
							string LastestFile = IoTags["当前文件全名称"]?.Value?.ToString();
							string LastestRowNum = IoTags["当前最新行号"]?.Value?.ToString();
							string LastestDateTime = IoTags["当前数据时间"]?.Value?.ToString();
							#endregion

							#region 再从最新文件和时间开始查看，读取新产生的数据
							string[] files = Directory.GetFiles(JTMCEDeviceSetting.FloderPath, "*.mce");
							if (files.Length > 0)
							{
								//如果存储有最新值
								List<string> tempfiles;
								// Restricts the scan only when the recorded file is still in the
								// folder; otherwise every .mce file is read from its first line.
								if (Array.Exists(files, u => u == LastestFile))
								{
									// Keeps files created at or after the recorded file, including
									// that file itself, so older files already read are skipped.
									tempfiles = files.Where(u => File.GetCreationTime(u) >= File.GetCreationTime(LastestFile)).ToList();
								}
								else
								{
									tempfiles = files.ToList();
								}

								// Files are read oldest first, so the current-file and current-row
								// tags end up pointing at the newest file.
								List<string> tempFileInfos = tempfiles.OrderBy(u => File.GetCreationTime(u)).ToList();
								for (int i = 0; i < tempFileInfos.Count; i++)
								{
									int? Start = 0;
									// The saved row number is 1-based, and using it as a 0-based
									// start index resumes at the next line. For example, if row 5
									// was recorded, j starts at 5, which is row 6.
									if (tempFileInfos[i] == LastestFile && LastestRowNum != null)
									{
										Start = Convert.ToInt32(LastestRowNum);
									}
									// A locked file throws, which ends the whole pass, including
									// any newer files; the same files are tried again after
									// ScanRate.
									if (Helper.IsFileLocked(tempFileInfos[i]))
									{
										throw new Exception(tempFileInfos[i] + "正在被占用");
									}
									string[] lines = File.ReadAllLines(tempFileInfos[i]);
									//逐行分析
									for (int j = Start.Value; j < lines.Length; j++)
									{
										string Line = lines[j];
										if (!string.IsNullOrWhiteSpace(Line))
										{
											Analysis_New(j + 1, Line, tempFileInfos[i]);
										}
									}
								}
							}
							#endregion
						}
					}
					catch (Exception ex)
					{
						Logger.Error($"{Name},FileHandler_New,{ex}");
					}
					finally
					{
						// The sleep is in finally, so a pass that fails still waits ScanRate
						// milliseconds (2000 by default) instead of retrying at once.
						Thread.Sleep(JTMCEDeviceSetting.ScanRate);
					}
				}

			})
			{
				// Background threads do not keep the process alive once the foreground threads
				// have finished.
				IsBackground = true
			};
			fileHandlerThread.Start();
		}

		/// <summary>
		/// 只读取前一天的文件
		/// </summary>
		private void FileHandler_GetLastOneDay()
		{
			// Same stop rule as FileHandler_New: the loop ends on _isStop or when RunId differs
			// from this captured value.
			var runId = RunId;
			Thread fileHandlerThread = new Thread(() =>
			{
				if (!Directory.Exists(JTMCEDeviceSetting.FloderPath))
				{
					Logger.Error("未找到文件夹路径：" + JTMCEDeviceSetting.FloderPath + ",请检查(" + Name + ")日志路径是否正确！！！");
				}

				while (!_isStop && runId == RunId)
				{
					try
					{
						if (Directory.Exists(JTMCEDeviceSetting.FloderPath))
						{
							string LastestFile = IoTags["当前文件全名称"].Value?.ToString();
							string LastestRowNum = IoTags["当前最新行号"].Value?.ToString();
							string LastestDateTime = IoTags["当前数据时间"].Value?.ToString();

							var OneDayAgo = DateTime.Now.AddDays(-1);
							// The file name is yesterday's date with month and day not
							// zero-padded, taken from DateTime.Now at each pass. After midnight
							// the thread moves to the next day's file, which starts at row 0
							// because its path no longer matches the saved file tag.
							string ComplatedName = string.Format("{0:yyyy-M-d}.mce", OneDayAgo);
							var filename = Path.Combine(JTMCEDeviceSetting.FloderPath, ComplatedName);
							if (!File.Exists(filename))
							{
								// A missing file is logged on every pass until it appears or the
								// date rolls over.
								throw new Exception(filename + "文件不存在");
							}
							int? Start = 0;
							// Progress resumes only when this combined path equals the stored tag
							// text exactly, including how the folder path is written.
							if (filename == LastestFile && LastestRowNum != null)
							{
								Start = Convert.ToInt32(LastestRowNum);
							}
							if (Helper.IsFileLocked(filename))
							{
								throw new Exception(filename + "正在被占用");
							}
							string[] lines = File.ReadAllLines(filename);
							//逐行分析
							for (int j = Start.Value; j < lines.Length; j++)
							{
								string Line = lines[j];
								if (!string.IsNullOrWhiteSpace(Line))
								{
									Analysis_New(j + 1, Line, filename);
									// Together with the 300 ms pause inside Analysis_New, each
									// non-blank line here takes about 1.3 seconds.
									Thread.Sleep(1000);
								}
							}
						}
					}
					catch (Exception ex)
					{
						Logger.Error($"{Name},FileHandler_GetLastOneDay,{ex}");
					}
					finally
					{
						Thread.Sleep(JTMCEDeviceSetting.ScanRate);
					}
				}

			})
			{
				IsBackground = true
			};
			fileHandlerThread.Start();
		}


		/// <summary>
		/// Parses one log line into tags and records RowNum as progress. It runs on the log thread,
		/// and Analysis_New is the only place the row tag is written.
		/// </summary>
		private void Analysis_New(int RowNum, string Line, string File)
		{
			try
			{
				#region 解析
				int currentIndex = 0;
				// The line has nine fixed 24-character fields (date, time and seven status
				// values), 216 characters in all. A shorter line throws here and is reported
				// through the catch below.
				string Time1 = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string Time2 = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string DateTime = $"{Time1} {Time2}";
				string Power = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string MachineStatus = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string MotorStatus = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string TranSpeedStatus = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string DropStatus = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string StoveStatus = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				string Stop = Line.Substring(currentIndex, 24).Trim();
				currentIndex += 24;
				#endregion

				#region 写入IO
				// The file and time tags are written before the channel blocks, so they change
				// even if a later step fails.
				IoTags["当前文件全名称"].UpdateIoTagValue(File, 1, System.DateTime.Now);
				IoTags["当前数据时间"].UpdateIoTagValue(DateTime, 1, System.DateTime.Now);
				// Message is cleared first, so it only shows success after every step below has
				// finished.
				IoTags["Message"].UpdateIoTagValue("", 1, System.DateTime.Now);
				// After the fixed fields come 64-character blocks, and a trailing piece shorter
				// than 64 is ignored. For example, a 344-character line has blocks at 216 and 280,
				// then stops because 344 + 64 is greater than 344.
				while (currentIndex + 64 <= Line.Length)
				{
					var currentStr = Line.Substring(currentIndex, 64);
					// Each block holds a name, a set value, an actual value and a status separated
					// by spaces; missing tokens come out as null from ElementAtOrDefault.
					var currentItems = currentStr.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

					string paratName = currentItems.ElementAtOrDefault(0);
					string SetValue = currentItems.ElementAtOrDefault(1);
					string ActualValue = currentItems.ElementAtOrDefault(2);
					string Status = currentItems.ElementAtOrDefault(3);

					try
					{
						// The block name plus a suffix picks the tag, such as 上通道1 giving
						// 上通道1_设定值. Errors are logged per block, so one bad block does not stop
						// the rest.
						IoTags[paratName + "_设定值"].UpdateIoTagValue(SetValue, 1, System.DateTime.Now);
						IoTags[paratName + "_实际值"].UpdateIoTagValue(ActualValue, 1, System.DateTime.Now);
						IoTags[paratName + "_状态"].UpdateIoTagValue(Status, 1, System.DateTime.Now);
					}
					catch (Exception exxx)
					{
						Logger.Error($"{Name},{paratName}IO赋值报错:{exxx}");
					}

					currentIndex += 64;
				}

				// The status fields parsed at the top are written only after all channel blocks
				// have been handled.
				IoTags["供电状态"].UpdateIoTagValue(Power, 1, System.DateTime.Now);
				IoTags["机器状态"].UpdateIoTagValue(MachineStatus, 1, System.DateTime.Now);
				IoTags["热风马达状态"].UpdateIoTagValue(MotorStatus, 1, System.DateTime.Now);
				IoTags["运输速度状态"].UpdateIoTagValue(TranSpeedStatus, 1, System.DateTime.Now);
				IoTags["掉板状态"].UpdateIoTagValue(DropStatus, 1, System.DateTime.Now);
				IoTags["上炉胆"].UpdateIoTagValue(StoveStatus, 1, System.DateTime.Now);
				IoTags["紧急制动"].UpdateIoTagValue(Stop, 1, System.DateTime.Now);

				IoTags["Message"].UpdateIoTagValue("采集成功", 1, System.DateTime.Now);

				#endregion
			}
			catch (Exception ex)
			{
				// On failure, Message carries the exception text, and the tags written before the
				// failure keep their new values.
				IoTags["Message"].UpdateIoTagValue("采集失败:" + ex.Message, 1, System.DateTime.Now);

				var msg = string.Format("采集{0}第{1}行失败:", File, RowNum);
				Logger.Error($"{Name},{msg}{ex}");
			}
			finally
			{
				// The row tag is written in finally, so a line that fails to parse is still
				// counted and is not retried on the next pass.
				Thread.Sleep(300);
				IoTags["当前最新行号"].UpdateIoTagValue(RowNum, 1, System.DateTime.Now);
			}
		}

		//获取设备状态
		private void CheckEquStatus()
		{
			// Captured so this status thread also ends when RunId changes.
			var runId = RunId;
			new Thread(() =>
			{
				if (!Directory.Exists(JTMCEDeviceSetting.EquStatusFloderPath))
				{
					Logger.Error("未找到文件夹路径：" + JTMCEDeviceSetting.EquStatusFloderPath + ",请检查(" + Name + ")日志路径是否正确！！！");
				}

				while (!_isStop && runId == RunId)
				{
					try
					{
						if (Directory.Exists(JTMCEDeviceSetting.EquStatusFloderPath))
						{
							// Status files are handled oldest first, so the status tags end up
							// holding the newest file's values.
							foreach (var file in Directory.GetFiles(JTMCEDeviceSetting.EquStatusFloderPath, "*.sta").OrderBy(u => System.IO.File.GetCreationTime(u)).ToArray())
							{
								if (!string.IsNullOrEmpty(file))
								{
									//检查是否被占用
									if (Helper.IsFileLocked(file))
									{
										// A locked file is skipped for this pass only and is tried
										// again after ScanRate.
										continue;
									};

									//逐行分析数据
									string[] lines = System.IO.File.ReadAllLines(file, Encoding.Default);

									string time0 = ""; string sta0 = "";
									// Only the last two lines are used: the second-to-last holds
									// the time and the last holds the status. A file with fewer
									// than two lines falls back to the defaults below.
									if (lines.Length >= 2)
									{
										time0 = lines[lines.Length - 2];
										sta0 = lines[lines.Length - 1];
									}

									// Defaults are DateTime.MinValue, formatted the same way, and
									// the status string "3".
									string time = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss"); string sta = "3";
                                    if (!string.IsNullOrWhiteSpace(time0))
                                    {
                                        // The label prefix is removed, so only the value after it
                                        // is stored.
                                        time = time0.Replace("时间:", "").Trim();
                                    }
                                    if (!string.IsNullOrWhiteSpace(sta0))
                                    {
                                        sta = sta0.Replace("三色灯状态:", "").Trim();
                                    }
                                    // These tags are overwritten once for each file, so after a
                                    // pass they reflect the last file processed.
                                    IoTags["设备状态时间"].UpdateIoTagValue(time, 1, System.DateTime.Now);
                                    IoTags["设备状态"].UpdateIoTagValue(sta, 1, System.DateTime.Now);

                                    //处理完的文件移到备份文件夹
                                    Helper.FileCopyAndDel(file, JTMCEDeviceSetting.FloderPath_Bak, 3);
                                }
							}
						}
					}
					catch (Exception ex)
					{
						Logger.Error($"{Name},CheckEquStatus:{ex}");
					}
					finally
					{
						Thread.Sleep(JTMCEDeviceSetting.ScanRate);
					}
				}

			})
			{
				IsBackground = true
			}.Start();
		}

		public override void Stop()
		{
			base.Stop();
			// Threads notice the flag only at their next loop check, so they may finish the
			// current pass and sleep up to ScanRate before exiting.
			_isStop = true;
		}
	}
}

namespace ZALVIRIO.SCADA.IO.JTMCE.Model
{
	/// <summary>
	/// Defines the tag set that CreateDefaultAddresses adds. Each Description string is the exact
	/// key that JTMCEDevice uses when it looks up a tag.
	/// </summary>
	[TagRegister("JTMCE")]
	public class ColumnEntity
	{
		[Description("当前文件全名称")]
		public string CurFileFullName { get; set; }
		/// <summary>
		/// Holds the 1-based number of the last line handled, and FileHandler_New and
		/// FileHandler_GetLastOneDay read it back as their resume point.
		/// </summary>
		[Description("当前最新行号")]
		public int CurRowNum { get; set; }

		[Description("当前数据时间")]
		public string CurData_DateTime { get; set; }

		[Description("设备状态时间")]
		public string EquStatusTime { get; set; }

		[Description("设备状态")]
		public string EquStatus { get; set; }

		[Description("Message")]
		public string Message { get; set; }

		[Description("供电状态")]
		public string PowerStatus { get; set; }

		[Description("机器状态")]
		public string MachineStatus { get; set; }

		[Description("热风马达状态")]
		public string MotorStatus { get; set; }

		[Description("运输速度状态")]
		public string TranSpeedStatus { get; set; }

		[Description("掉板状态")]
		public string DropStatus { get; set; }

		[Description("上炉胆")]
		public string StoveStatus { get; set; }

		[Description("紧急制动")]
		public string StopStatus { get; set; }

		/// <summary>
		/// Channels 1 to 16, each upper (上) and lower (下), have set, actual and status tags. A
		/// block name outside these finds no matching key, and the resulting error is logged per
		/// block.
		/// </summary>
		[Description("上通道1_设定值")]
		public string U_Channel1_Set { get; set; }

		[Description("上通道1_实际值")]
		public string U_Channel1_Actual { get; set; }

		[Description("上通道1_状态")]
		public string U_Channel1_Status { get; set; }

		[Description("下通道1_设定值")]
		public string D_Channel1_Set { get; set; }

		[Description("下通道1_实际值")]
		public string D_Channel1_Actual { get; set; }

		[Description("下通道1_状态")]
		public string D_Channel1_Status { get; set; }

		[Description("上通道2_设定值")]
		public string U_Channel2_Set { get; set; }

		[Description("上通道2_实际值")]
		public string U_Channel2_Actual { get; set; }

		[Description("上通道2_状态")]
		public string U_Channel2_Status { get; set; }

		[Description("下通道2_设定值")]
		public string D_Channel2_Set { get; set; }

		[Description("下通道2_实际值")]
		public string D_Channel2_Actual { get; set; }

		[Description("下通道2_状态")]
		public string D_Channel2_Status { get; set; }

		[Description("上通道3_设定值")]
		public string U_Channel3_Set { get; set; }

		[Description("上通道3_实际值")]
		public string U_Channel3_Actual { get; set; }

		[Description("上通道3_状态")]
		public string U_Channel3_Status { get; set; }

		[Description("下通道3_设定值")]
		public string D_Channel3_Set { get; set; }

		[Description("下通道3_实际值")]
		public string D_Channel3_Actual { get; set; }

		[Description("下通道3_状态")]
		public string D_Channel3_Status { get; set; }

		[Description("上通道4_设定值")]
		public string U_Channel4_Set { get; set; }

		[Description("上通道4_实际值")]
		public string U_Channel4_Actual { get; set; }

		[Description("上通道4_状态")]
		public string U_Channel4_Status { get; set; }

		[Description("下通道4_设定值")]
		public string D_Channel4_Set { get; set; }

		[Description("下通道4_实际值")]
		public string D_Channel4_Actual { get; set; }

		[Description("下通道4_状态")]
		public string D_Channel4_Status { get; set; }

		[Description("上通道5_设定值")]
		public string U_Channel5_Set { get; set; }

		[Description("上通道5_实际值")]
		public string U_Channel5_Actual { get; set; }

		[Description("上通道5_状态")]
		public string U_Channel5_Status { get; set; }

		[Description("下通道5_设定值")]
		public string D_Channel5_Set { get; set; }

		[Description("下通道5_实际值")]
		public string D_Channel5_Actual { get; set; }

		[Description("下通道5_状态")]
		public string D_Channel5_Status { get; set; }

		[Description("上通道6_设定值")]
		public string U_Channel6_Set { get; set; }

		[Description("上通道6_实际值")]
		public string U_Channel6_Actual { get; set; }

		[Description("上通道6_状态")]
		public string U_Channel6_Status { get; set; }

		[Description("下通道6_设定值")]
		public string D_Channel6_Set { get; set; }

		[Description("下通道6_实际值")]
		public string D_Channel6_Actual { get; set; }

		[Description("下通道6_状态")]
		public string D_Channel6_Status { get; set; }

		[Description("上通道7_设定值")]
		public string U_Channel7_Set { get; set; }

		[Description("上通道7_实际值")]
		public string U_Channel7_Actual { get; set; }

		[Description("上通道7_状态")]
		public string U_Channel7_Status { get; set; }

		[Description("下通道7_设定值")]
		public string D_Channel7_Set { get; set; }

		[Description("下通道7_实际值")]
		public string D_Channel7_Actual { get; set; }

		[Description("下通道7_状态")]
		public string D_Channel7_Status { get; set; }

		[Description("上通道8_设定值")]
		public string U_Channel8_Set { get; set; }

		[Description("上通道8_实际值")]
		public string U_Channel8_Actual { get; set; }

		[Description("上通道8_状态")]
		public string U_Channel8_Status { get; set; }

		[Description("下通道8_设定值")]
		public string D_Channel8_Set { get; set; }

		[Description("下通道8_实际值")]
		public string D_Channel8_Actual { get; set; }

		[Description("下通道8_状态")]
		public string D_Channel8_Status { get; set; }

		[Description("上通道9_设定值")]
		public string U_Channel9_Set { get; set; }

		[Description("上通道9_实际值")]
		public string U_Channel9_Actual { get; set; }

		[Description("上通道9_状态")]
		public string U_Channel9_Status { get; set; }

		[Description("下通道9_设定值")]
		public string D_Channel9_Set { get; set; }

		[Description("下通道9_实际值")]
		public string D_Channel9_Actual { get; set; }

		[Description("下通道9_状态")]
		public string D_Channel9_Status { get; set; }

		[Description("上通道10_设定值")]
		public string U_Channel10_Set { get; set; }

		[Description("上通道10_实际值")]
		public string U_Channel10_Actual { get; set; }

		[Description("上通道10_状态")]
		public string U_Channel10_Status { get; set; }

		[Description("下通道10_设定值")]
		public string D_Channel10_Set { get; set; }

		[Description("下通道10_实际值")]
		public string D_Channel10_Actual { get; set; }

		[Description("下通道10_状态")]
		public string D_Channel10_Status { get; set; }

		[Description("上通道11_设定值")]
		public string U_Channel11_Set { get; set; }

		[Description("上通道11_实际值")]
		public string U_Channel11_Actual { get; set; }

		[Description("上通道11_状态")]
		public string U_Channel11_Status { get; set; }

		[Description("下通道11_设定值")]
		public string D_Channel11_Set { get; set; }

		[Description("下通道11_实际值")]
		public string D_Channel11_Actual { get; set; }

		[Description("下通道11_状态")]
		public string D_Channel11_Status { get; set; }

		[Description("上通道12_设定值")]
		public string U_Channel12_Set { get; set; }

		[Description("上通道12_实际值")]
		public string U_Channel12_Actual { get; set; }

		[Description("上通道12_状态")]
		public string U_Channel12_Status { get; set; }

		[Description("下通道12_设定值")]
		public string D_Channel12_Set { get; set; }

		[Description("下通道12_实际值")]
		public string D_Channel12_Actual { get; set; }

		[Description("下通道12_状态")]
		public string D_Channel12_Status { get; set; }

		[Description("上通道13_设定值")]
		public string U_Channel13_Set { get; set; }

		[Description("上通道13_实际值")]
		public string U_Channel13_Actual { get; set; }

		[Description("上通道13_状态")]
		public string U_Channel13_Status { get; set; }

		[Description("下通道13_设定值")]
		public string D_Channel13_Set { get; set; }

		[Description("下通道13_实际值")]
		public string D_Channel13_Actual { get; set; }

		[Description("下通道13_状态")]
		public string D_Channel13_Status { get; set; }

		[Description("上通道14_设定值")]
		public string U_Channel14_Set { get; set; }

		[Description("上通道14_实际值")]
		public string U_Channel14_Actual { get; set; }

		[Description("上通道14_状态")]
		public string U_Channel14_Status { get; set; }

		[Description("下通道14_设定值")]
		public string D_Channel14_Set { get; set; }

		[Description("下通道14_实际值")]
		public string D_Channel14_Actual { get; set; }

		[Description("下通道14_状态")]
		public string D_Channel14_Status { get; set; }

		[Description("上通道15_设定值")]
		public string U_Channel15_Set { get; set; }

		[Description("上通道15_实际值")]
		public string U_Channel15_Actual { get; set; }

		[Description("上通道15_状态")]
		public string U_Channel15_Status { get; set; }

		[Description("下通道15_设定值")]
		public string D_Channel15_Set { get; set; }

		[Description("下通道15_实际值")]
		public string D_Channel15_Actual { get; set; }

		[Description("下通道15_状态")]
		public string D_Channel15_Status { get; set; }

		[Description("上通道16_设定值")]
		public string U_Channel16_Set { get; set; }

		[Description("上通道16_实际值")]
		public string U_Channel16_Actual { get; set; }

		[Description("上通道16_状态")]
		public string U_Channel16_Status { get; set; }

		[Description("下通道16_设定值")]
		public string D_Channel16_Set { get; set; }

		[Description("下通道16_实际值")]
		public string D_Channel16_Actual { get; set; }

		[Description("下通道16_状态")]
		public string D_Channel16_Status { get; set; }

	}
}
